/*
 * Holds a variable's namespace URI and local name; equality, hashing and printing all treat a null
 * namespace like an empty one.
 */
namespace com.lordarex.xcc.types
{
	// A variable name: namespace URI (null or "" for none) and local name.
	public class XName
	{
		private readonly string ns;
		private readonly string localname;

		public XName(string ns, string localname)
		{
			this.ns = ns;
			this.localname = localname;
		}

		public string getNamespace()
		{
			return ns;
		}

		public string getLocalname()
		{
			return localname;
		}

		public bool equals(object obj)
		{
			XName other = obj as XName;
			// Not an override of Equals, so collections and == still compare references. Example:
			// ("", "x") equals (null, "x"), and both print as "x".
			return other != null && (other.ns ?? "") == (ns ?? "") && other.localname == localname;
		}

		public int hashCode()
		{
			return (ns ?? "").GetHashCode() * 31 + (localname ?? "").GetHashCode();
		}

		public string toString()
		{
			return string.IsNullOrEmpty(ns) ? localname : "{" + ns + "}" + localname;
		}
	}
}
