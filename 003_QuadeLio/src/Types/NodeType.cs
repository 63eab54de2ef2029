/*
 * Item type for nodes: Node is always true and Atomic always false. The Java node type goes to the
 * base.
 */
namespace QuadeLio.Types
{
    /// <summary> Kind of Nodes.</summary>
    public sealed class NodeType : ItemType
    {
		internal NodeType(com.lordarex.xcc.types.NodeType type):base(type) {}

        public override bool Node 
        {
            get { return true; }
        }

        public override bool Atomic 
        {
            get { return false; }
        }
    }
}
