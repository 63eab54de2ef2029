/*
 * Wraps a Java xs:gYearMonth. AsGregorianDateTime passes its Gregorian calendar to the converter
 * inherited from AbstractGregorianDate.
 */
using System;

namespace QuadeLio.Types
{
	internal class XSGYearMonthImpl : AbstractGregorianDate, XSGYearMonth
	{
		private com.lordarex.xcc.types.XSGYearMonth value;

		internal XSGYearMonthImpl(com.lordarex.xcc.types.XSGYearMonth value):base(value)
		{
			this.value = value;
		}
	
		public System.DateTime AsGregorianDateTime()
		{
			return ToGregorianDateTime(value.asGregorianCalendar());
		}
	}
}
