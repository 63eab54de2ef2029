/*
 * Maps the Java document repair level constants DEFAULT, NONE and FULL onto the .NET Level enum and
 * back. It uses two Hashtables built once in the static constructor, like DocumentFormat.
 */
namespace QuadeLio
{
	public sealed class DocumentRepairLevel
	{
		public enum Level {DEFAULT, NONE, FULL}

		private static System.Collections.Hashtable objectToEnum;
		private static System.Collections.Hashtable enumToObject;

		static DocumentRepairLevel()
		{
			objectToEnum = new System.Collections.Hashtable();
			objectToEnum.Add(com.lordarex.xcc.DocumentRepairLevel.DEFAULT, Level.DEFAULT);
			objectToEnum.Add(com.lordarex.xcc.DocumentRepairLevel.NONE, Level.NONE);
			objectToEnum.Add(com.lordarex.xcc.DocumentRepairLevel.FULL, Level.FULL);

			enumToObject = new System.Collections.Hashtable();
			enumToObject.Add(Level.DEFAULT, com.lordarex.xcc.DocumentRepairLevel.DEFAULT);
			enumToObject.Add(Level.NONE, com.lordarex.xcc.DocumentRepairLevel.NONE);
			enumToObject.Add(Level.FULL, com.lordarex.xcc.DocumentRepairLevel.FULL);
		}

		internal static Level ToEnum(com.lordarex.xcc.DocumentRepairLevel level)
		{
			return (Level) objectToEnum[level];
		}

		internal static com.lordarex.xcc.DocumentRepairLevel ToObject(Level level)
		{
			return (com.lordarex.xcc.DocumentRepairLevel) enumToObject[level];
		}
	}
}
