/*
 * Wraps a Java untyped atomic value; all of its behaviour comes from XdmAtomicImpl.
 */
namespace QuadeLio.Types
{
	internal class XDTUntypedAtomicImpl : XdmAtomicImpl, XDTUntypedAtomic
	{
		internal XDTUntypedAtomicImpl(com.lordarex.xcc.types.XDTUntypedAtomic item) : base(item) {}
	}
}
