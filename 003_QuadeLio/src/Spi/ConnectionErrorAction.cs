/*
 * Maps the Java connection error actions FAIL and RETRY to the .NET Action enum and back. It uses
 * two Hashtables filled once, when the type is first used.
 */
using System.Collections;

namespace QuadeLio.Spi
{
    /// <summary> ConnectionErrorAction constant values.</summary>
    public sealed class ConnectionErrorAction
    {
        public enum Action {FAIL, RETRY}

        private static Hashtable objectToEnum;
        private static Hashtable enumToObject;
	
        static ConnectionErrorAction()
        {
			// The two tables must hold the same pairs in reverse. A repeated key makes Add throw,
			// and the type then fails to initialise.
			objectToEnum = new Hashtable();
			objectToEnum.Add(com.lordarex.xcc.spi.ConnectionErrorAction.FAIL, Action.FAIL);
			objectToEnum.Add(com.lordarex.xcc.spi.ConnectionErrorAction.RETRY, Action.RETRY);

			enumToObject = new Hashtable();
			enumToObject.Add(Action.FAIL, com.lordarex.xcc.spi.ConnectionErrorAction.FAIL);
			enumToObject.Add(Action.RETRY, com.lordarex.xcc.spi.ConnectionErrorAction.RETRY);
        }
	
        internal static Action ToEnum(com.lordarex.xcc.spi.ConnectionErrorAction action)
        {
			// An action missing from the table gives null, and the cast to the enum throws.
			return (Action) objectToEnum[action];
        }

        internal static com.lordarex.xcc.spi.ConnectionErrorAction ToObject(Action action)
        {
            return (com.lordarex.xcc.spi.ConnectionErrorAction) enumToObject[action];
        }
    }
}
