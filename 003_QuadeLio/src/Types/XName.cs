/*
 * Wraps the library's qualified name, which is its only state, and hands namespace, local name,
 * hashing and text to it. Two XName wrappers are equal when their wrapped names are equal, which
 * agrees with GetHashCode, since that hashes the wrapped name. The one-argument constructor passes
 * a null namespace. JavaObject gives the wrapped name back to code in this assembly.
 */
using com.lordarex.xcc.types;

namespace QuadeLio.Types
{
    public class XName
    {
        com.lordarex.xcc.types.XName name;

        internal XName(com.lordarex.xcc.types.XName name)
        {
            this.name = name;
        }

        public XName(string ns, string localname)
        {
            this.name = new com.lordarex.xcc.types.XName(ns, localname);
        }

        public XName(string localname)
            : this(null, localname)
        {
        }

        public virtual string Namespace
        {
            get
            {
                return name.getNamespace();
            }
        }
        public virtual string Localname
        {
            get
            {
                return name.getLocalname();
            }
        }

        public override bool Equals(object obj)
        {
            return obj is XName && ((XName)obj).name.equals(this.name);
        }

        public override int GetHashCode()
        {
            return name.hashCode();
        }

        public override string ToString()
        {
            return name.toString();
        }

        internal com.lordarex.xcc.types.XName JavaObject
        {
            get { return name; }
        }
    }
}
