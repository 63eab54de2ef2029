/*
 * Wraps a Java xs:double. AsDecimal casts the primitive double, so NaN, infinity or values beyond
 * decimal range throw OverflowException.
 */
namespace QuadeLio.Types
{
	internal class XSDoubleImpl : XdmAtomicImpl, XSDouble
	{
		private com.lordarex.xcc.types.XSDouble value;

		internal XSDoubleImpl(com.lordarex.xcc.types.XSDouble value) : base(value) 
		{
			this.value = value;
		}

		public double AsDouble()
		{
			return value.asPrimitiveDouble();
		}

		public decimal AsDecimal()
		{
			return (decimal) value.asPrimitiveDouble();
		}
	}
}
