/*
 * Wraps a Java xs:string; all of its behaviour comes from XdmAtomicImpl.
 */
namespace QuadeLio.Types
{
	internal class XSStringImpl : XdmAtomicImpl, XSString
	{
		internal XSStringImpl(com.lordarex.xcc.types.XSString s):base(s)
		{
		}
	}
}
