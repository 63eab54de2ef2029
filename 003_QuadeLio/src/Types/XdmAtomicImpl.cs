/*
 * Marks wrapped atomic items; all behavior comes from the item wrapper it extends.
 */
namespace QuadeLio.Types {
        class XdmAtomicImpl : XdmItemImpl, XdmAtomic {
                internal XdmAtomicImpl(com.lordarex.xcc.types.XdmAtomic atomic)
                        : base(atomic) {
                }
        }
}
