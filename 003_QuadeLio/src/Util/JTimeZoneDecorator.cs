using System;
using System.Globalization;
using java.util;
using TimeSpan = System.TimeSpan;
using TimeZone = java.util.TimeZone;

namespace QuadeLio.Util
{
    class JTimeZoneDecorator : System.TimeZone
    {
        readonly TimeZone timeZone;

        public JTimeZoneDecorator(TimeZone timeZone)
        {
            this.timeZone = timeZone;
        }

        public override TimeSpan GetUtcOffset(System.DateTime time)
        {
            return TimeSpan.FromMilliseconds(timeZone.getRawOffset());
        }

        public override DaylightTime GetDaylightChanges(int year)
        {
            return new DaylightTime(new System.DateTime(year, 1, 1), new System.DateTime(year, 12, 31), TimeSpan.FromMilliseconds(timeZone.getDSTSavings()));
        }

        public override string StandardName
        {
            get
            {
                return timeZone.getDisplayName(false, TimeZone.LONG);
            }
        }

        public override string DaylightName
        {
            get
            {
                return timeZone.getDisplayName(true, TimeZone.LONG);
            }
        }
    }
}
