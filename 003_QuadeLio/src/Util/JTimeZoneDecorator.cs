using System;
using System.Globalization;
using java.util;
using TimeSpan = System.TimeSpan;
using TimeZone = java.util.TimeZone;

namespace QuadeLio.Util
{
    class JTimeZoneDecorator : System.TimeZone
    {
        internal readonly TimeZone timeZone;
        static readonly long EpochTicks = new System.DateTime(1970, 1, 1).Ticks;
        const long Step = 15 * 60 * 1000;

        public JTimeZoneDecorator(TimeZone timeZone)
        {
            this.timeZone = timeZone;
        }

        public override TimeSpan GetUtcOffset(System.DateTime time)
        {
            return TimeSpan.FromMilliseconds(timeZone.getOffset(UtcMillis(time)));
        }

        // Java names no dates of change, so the year is walked a quarter of an hour at a time for the
        // changes of offset; each is given as the local time before it, as .NET's own zones do.
        public override DaylightTime GetDaylightChanges(int year)
        {
            System.DateTime start = System.DateTime.MinValue, end = System.DateTime.MinValue;
            long delta = 0, to = UtcMillis(new System.DateTime(year + 1, 1, 1));
            long t = UtcMillis(new System.DateTime(year, 1, 1));
            for (int before = timeZone.getOffset(t); t < to; t += Step)
            {
                int offset = timeZone.getOffset(t + Step);
                if (offset > before)
                {
                    start = Local(t + Step, before);
                    delta = offset - before;
                }
                else if (offset < before)
                    end = Local(t + Step, before);
                before = offset;
            }
            return new DaylightTime(start, end, TimeSpan.FromMilliseconds(delta));
        }

        // The UTC milliseconds of a local time of this zone, reckoned with its standard offset.
        long UtcMillis(System.DateTime local)
        {
            return (local.Ticks - EpochTicks) / TimeSpan.TicksPerMillisecond - timeZone.getRawOffset();
        }

        static System.DateTime Local(long utcMillis, int offset)
        {
            return new System.DateTime(EpochTicks + (utcMillis + offset) * TimeSpan.TicksPerMillisecond);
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
