/*
 * Wraps a Java xs:date item and converts it to a DateTime.
 */
using System;

namespace QuadeLio.Types {
    class XSDateImpl : XdmAtomicImpl, XSDate {
        private readonly com.lordarex.xcc.types.XSDate date;

        internal XSDateImpl(com.lordarex.xcc.types.XSDate date)
            : base(date) {
            this.date = date;
        }

        /// <summary>
        /// getYear counts from 1900 and getMonth from zero, hence the offsets. Milliseconds are
        /// dropped.
        /// </summary>
        public DateTime AsDate() {
            java.util.Date ts = date.asDate();
            return new DateTime(ts.getYear() + 1900, ts.getMonth() + 1, ts.getDate(),
                ts.getHours(), ts.getMinutes(), ts.getSeconds());
        }
    }
}
