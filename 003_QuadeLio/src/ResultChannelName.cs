/*
 * Translates between the Java result channel constants and the .NET Name enum, using two tables
 * filled once in the static constructor. ToEnum serves values coming from Java, and ToObject
 * serves values going to it.
 */
using System.Collections;

namespace QuadeLio
{
	public class ResultChannelName
	{
	    public enum Name {Primary, Warnings}

	    private static Hashtable objectToEnum;
	    private static Hashtable enumToObject;

	    static ResultChannelName()
	    {
			objectToEnum = new Hashtable();
			objectToEnum.Add(com.lordarex.xcc.ResultChannelName.PRIMARY, Name.Primary);
			objectToEnum.Add(com.lordarex.xcc.ResultChannelName.WARNINGS, Name.Warnings);

			enumToObject = new Hashtable();
			enumToObject.Add(Name.Primary, com.lordarex.xcc.ResultChannelName.PRIMARY);
			enumToObject.Add(Name.Warnings, com.lordarex.xcc.ResultChannelName.WARNINGS);
	    }
	
	    internal static Name ToEnum(com.lordarex.xcc.ResultChannelName name)
	    {
			// An unknown constant gives null from the table, and the cast then throws.
			return (Name) objectToEnum[name];
	    }

	    internal static com.lordarex.xcc.ResultChannelName ToObject(Name name)
	    {
			return (com.lordarex.xcc.ResultChannelName) enumToObject[name];
	    }
	}
}
