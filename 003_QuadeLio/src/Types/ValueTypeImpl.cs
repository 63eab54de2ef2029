/*
 * General value type whose Sequence flag is read from the wrapped Java type, not fixed as it is in
 * ItemType.
 */
namespace QuadeLio.Types
{
	/// <summary> A concrete implementation of the XdmValue interface.</summary>
	internal class ValueTypeImpl : ValueType
	{
	    private com.lordarex.xcc.types.ValueType type;
	
		public ValueTypeImpl(com.lordarex.xcc.types.ValueType type) : base(type)
		{
			this.type = type;
		}

        public override bool Sequence
		{
			get
			{
				return type.isSequence();
			}
		}
	}
}
