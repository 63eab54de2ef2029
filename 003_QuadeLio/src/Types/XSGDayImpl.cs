/*
 * Wraps a Java xs:gDay ("---DD", maybe with a time zone) and turns the day into a DateTime through the
 * base class's shared converter, in January 1970 as the other Gregorian types fill the parts they lack.
 */
using System;

namespace QuadeLio.Types
{
	internal class XSGDayImpl:AbstractGregorianDate, XSGDay
	{
		private com.lordarex.xcc.types.XSGDay value;
	
		internal XSGDayImpl(com.lordarex.xcc.types.XSGDay value):base(value)
		{
			this.value = value;
		}

		public System.DateTime AsGregorianDateTime()
		{
			return ToGregorianDateTime(new java.util.GregorianCalendar(1970, 0, int.Parse(value.asString().Substring(3, 2))));
		}
	}
}
