/*
 * Wraps a Java xs:decimal and turns it into a .NET decimal by parsing its string form.
 */
using System;
using System.Globalization;

namespace QuadeLio.Types
{
	internal class XSDecimalImpl : XdmAtomicImpl, XSDecimal
	{
		private com.lordarex.xcc.types.XSDecimal value;
	
		internal XSDecimalImpl(com.lordarex.xcc.types.XSDecimal value) : base(value)
		{
			this.value = value;
		}
	
		public decimal AsDecimal()
		{
			return Decimal.Parse(value.asString(), CultureInfo.InvariantCulture);
		}
	}
}
