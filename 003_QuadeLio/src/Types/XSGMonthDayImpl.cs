/*
 * Holds the library's month-day value. On each AsGregorianDateTime call, it converts the value's
 * Gregorian calendar form to a DateTime through the base class's ToGregorianDateTime.
 */
using System;
using com.lordarex.xcc.types;

namespace QuadeLio.Types
{
    class XSGMonthDayImpl : AbstractGregorianDate, XSGMonthDay
    {
        com.lordarex.xcc.types.XSGMonthDay value;

        internal XSGMonthDayImpl(com.lordarex.xcc.types.XSGMonthDay value)
            :
                base(value)
        {
            this.value = value;
        }

        public System.DateTime AsGregorianDateTime()
        {
            return ToGregorianDateTime(value.asGregorianCalendar());
        }
    }
}
