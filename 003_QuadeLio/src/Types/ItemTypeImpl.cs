/*
 * General item type whose Node and Atomic flags are both asked of the wrapped Java type on each
 * read. Sequence stays false, as set in ItemType.
 */
using QuadeLio.Types;

namespace QuadeLio.Types
{
	/// <summary> A concrete implementation of the XdmItemType interface.</summary>
	internal class ItemTypeImpl : ItemType
	{
	    private com.lordarex.xcc.types.ItemType type;
	
		internal ItemTypeImpl(com.lordarex.xcc.types.ItemType itemType):base(itemType)
		{
			type = itemType;
		}

		public override bool Node
		{
			get
			{
				return type.isNode();
			}
		}

		public override bool Atomic
		{
			get
			{
				return type.isAtomic();
			}
		}
	}
}
