/*
 * Wraps a Java xs:gMonth and turns its Gregorian calendar into a DateTime through the base class's
 * shared converter.
 */
using System;

namespace QuadeLio.Types
{
	internal class XSGMonthImpl:AbstractGregorianDate, XSGMonth
	{
		private com.lordarex.xcc.types.XSGMonth value;
	
		internal XSGMonthImpl(com.lordarex.xcc.types.XSGMonth value):base(value)
		{
			this.value = value;
		}

		public System.DateTime AsGregorianDateTime()
		{
			return ToGregorianDateTime(value.asGregorianCalendar());
		}

	}
}
