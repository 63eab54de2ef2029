/*
 * Wraps a Java xs:gYear item and exposes it as a DateTime through the calendar conversion in its
 * base class.
 */
using System;

namespace QuadeLio.Types {
        class XSGYearImpl : AbstractGregorianDate, XSGYear {
                /** The proxied value */
                private com.lordarex.xcc.types.XSGYear value;

                /**
                 * Constructor.
                 *
                 * @param value The object to proxy.
                 */
                internal XSGYearImpl(com.lordarex.xcc.types.XSGYear value)
                        : base(value) {
                        this.value = value;
                }

                /// <summary>
                /// Only the year, month and day survive; the calendar's time fields are discarded.
                /// </summary>
                public DateTime AsGregorianDateTime() {
                        return ToGregorianDateTime(value.asGregorianCalendar());
                }
        }
}
