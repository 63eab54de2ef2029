/*
 * Base for the type of a single item. Sequence is fixed at false, and subclasses say whether the
 * item is a node or atomic.
 */
using System;

namespace QuadeLio.Types
{
    /// <summary> Base Item Type.</summary>
    public abstract class ItemType : ValueType
    {
        public abstract bool Node { get; }

        public abstract bool Atomic { get; }

        internal ItemType(com.lordarex.xcc.types.ItemType type)
            : base(type)
        {
        }

        public override bool Sequence {
            get { return false; }
        }

		public static ItemType ForType(String schemaTypeName)
		{
			com.lordarex.xcc.types.ValueType t = com.lordarex.xcc.types.ItemType.forType(schemaTypeName);
			if (t == null) return null;
			ValueType vType = ValueType.toDotNetType(t);
			// ForType returns null both when the Java lookup finds nothing and when the name maps
			// to a sequence type, which is not an ItemType.
			if (vType.Sequence) return null;
			return (ItemType) vType;
		}
    }
}
