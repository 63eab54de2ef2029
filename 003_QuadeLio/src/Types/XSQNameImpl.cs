/*
 * Wraps a Java xs:QName; all of its behaviour comes from XdmAtomicImpl.
 */
namespace QuadeLio.Types
{
	internal class XSQNameImpl : XdmAtomicImpl, XSQName
	{
		internal XSQNameImpl(com.lordarex.xcc.types.XSQName item) : base(item) {}
	}
}
