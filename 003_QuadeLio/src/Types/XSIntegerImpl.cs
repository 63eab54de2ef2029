/*
 * Wraps a Java xs:integer. AsLong and AsInteger use Java's primitive conversions, while AsUInt64
 * and AsDecimal parse the string form, which reaches values beyond long range.
 */
using System;

namespace QuadeLio.Types
{
	internal class XSIntegerImpl : XdmAtomicImpl, XSInteger
	{
		private com.lordarex.xcc.types.XSInteger value;
	
		internal XSIntegerImpl(com.lordarex.xcc.types.XSInteger value) : base(value)
		{
			this.value = value;
		}

		public long AsLong()
		{
			return value.asPrimitiveLong();
		}

		public int AsInteger()
		{
			return value.asPrimitiveInt();
		}

		public UInt64 AsUInt64()
		{
			// A negative value makes UInt64.Parse throw OverflowException.
			return UInt64.Parse(value.asString());
		}

		public decimal AsDecimal()
		{
			return Decimal.Parse(value.asString());
		}
		
	}
}
