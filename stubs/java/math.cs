// Stand-in for IKVM's Java class library: java.math.BigInteger and BigDecimal as this project's code calls them.
using System.Globalization;

namespace java.math
{
	public sealed class BigInteger
	{
		private readonly System.Numerics.BigInteger value;

		// Java's BigInteger(String): an optional sign and decimal digits, nothing else.
		public BigInteger(string val)
		{
			if (val == null || !System.Numerics.BigInteger.TryParse(val, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value))
				throw new java.lang.NumberFormatException("For input string: \"" + val + "\"");
		}

		public override string ToString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	public sealed class BigDecimal
	{
		private readonly decimal value;

		// Java's BigDecimal(String): sign, digits with an optional '.', an optional exponent.
		public BigDecimal(string val)
		{
			if (val == null || !decimal.TryParse(val, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value))
				throw new java.lang.NumberFormatException("Invalid BigDecimal: \"" + val + "\"");
		}

		public double doubleValue()
		{
			return (double)value;
		}
	}
}
