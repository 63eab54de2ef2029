/*
 * Maps each Java content capability constant to a .NET enum value and back, using two lookup
 * tables filled once in the static constructor.
 */
using System.Collections;

namespace QuadeLio
{
	public sealed class ContentCapability
	{
	    public enum Capability { Execute, Insert, Read, Update }

	    private static Hashtable objectToEnum;
	    private static Hashtable enumToObject;

	    static ContentCapability()
	    {
				// Both tables must hold the same four pairs. Hashtable.Add throws on a repeated
				// key, which would make type initialisation fail.
				objectToEnum = new Hashtable();
				objectToEnum.Add(com.lordarex.xcc.ContentCapability.EXECUTE, Capability.Execute);
				objectToEnum.Add(com.lordarex.xcc.ContentCapability.INSERT, Capability.Insert);
				objectToEnum.Add(com.lordarex.xcc.ContentCapability.READ, Capability.Read);
				objectToEnum.Add(com.lordarex.xcc.ContentCapability.UPDATE, Capability.Update);

				enumToObject = new Hashtable();
				enumToObject.Add(Capability.Execute, com.lordarex.xcc.ContentCapability.EXECUTE);
				enumToObject.Add(Capability.Insert, com.lordarex.xcc.ContentCapability.INSERT);
				enumToObject.Add(Capability.Read, com.lordarex.xcc.ContentCapability.READ);
				enumToObject.Add(Capability.Update, com.lordarex.xcc.ContentCapability.UPDATE);
	    }

	    internal static Capability ToEnum(com.lordarex.xcc.ContentCapability capObject)
	    {
			// A constant missing from the table gives null, and unboxing null to the enum throws
			// NullReferenceException.
			return (Capability) objectToEnum[capObject];
	    }
	
	    internal static com.lordarex.xcc.ContentCapability ToObject(Capability capEnum)
	    {
			return (com.lordarex.xcc.ContentCapability) enumToObject[capEnum];
	    }
	}
}
