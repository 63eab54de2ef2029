/*
 * An item type over the library's atomic type that always reports itself as atomic and never as a
 * node.
 */
namespace QuadeLio.Types
{
    public sealed class AtomicType : ItemType
    {
        internal AtomicType(com.lordarex.xcc.types.AtomicType type) : base(type)
        {
        }

        public override bool Node
        {
            get
            {
                return false;
            }
        }

        public override bool Atomic
        {
            get
            {
                return true;
            }
        }
    }
}
