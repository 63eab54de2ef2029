/*
 * Wraps a Java xs:untypedAtomic value; all of its behaviour comes from XdmAtomicImpl.
 */
namespace QuadeLio.Types
{
	internal class XSUntypedAtomicImpl : XdmAtomicImpl, XSUntypedAtomic
	{
		internal XSUntypedAtomicImpl(com.lordarex.xcc.types.XSUntypedAtomic item) : base(item) {}
	}
}
