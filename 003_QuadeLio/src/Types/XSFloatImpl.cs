/*
 * Wraps a Java xs:float. AsFloat uses Java's primitive float, while AsDecimal parses the string
 * form with Decimal.Parse, exponent allowed, in the invariant culture.
 */
using System;
using System.Globalization;

namespace QuadeLio.Types
{
	internal class XSFloatImpl : XdmAtomicImpl, XSFloat
	{
		private com.lordarex.xcc.types.XSFloat value;

		internal XSFloatImpl(com.lordarex.xcc.types.XSFloat value) : base(value) 
		{
			this.value = value;
		}

		public decimal AsDecimal()
		{
			return Decimal.Parse(value.asString(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public float AsFloat()
		{
			return value.asPrimitiveFloat();
		}
	}
}
