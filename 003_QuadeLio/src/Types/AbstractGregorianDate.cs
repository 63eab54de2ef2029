/*
 * Base for Gregorian date item wrappers, adding a conversion from a Java calendar to a .NET
 * DateTime.
 */
using System;
using System.Globalization;

namespace QuadeLio.Types {
        abstract class AbstractGregorianDate : XdmAtomicImpl {
                internal AbstractGregorianDate(com.lordarex.xcc.types.XdmAtomic value)
                                        : base(value) {
                }

                /// <summary>
                /// Java months are zero-based, so MONTH 0 becomes January (1). The time of day is
                /// dropped, giving midnight.
                /// </summary>
                protected DateTime ToGregorianDateTime(java.util.GregorianCalendar gcal) {
                        return new DateTime(gcal.get(java.util.Calendar.YEAR),
                                        gcal.get(java.util.Calendar.MONTH) + 1,
                                        gcal.get(java.util.Calendar.DATE),
                                        new GregorianCalendar());
                }

        }
}
