/*
 * Public .NET wrapper over the Java client's duration type. Every property reads or writes the
 * wrapped Java object, so the two always hold the same value. It can be built empty, from a
 * lexical string, or from its parts, and a string the Java side rejects becomes
 * ArgumentOutOfRangeException. Equality, hashing and text all come from the Java object.
 */
using System;
using System.Globalization;
using java.lang;
using java.math;

using JDuration = com.lordarex.xcc.types.Duration;

namespace QuadeLio.Types
{
    /// <summary>
    /// Implementation of the XdmDuration interface.
    /// </summary>
    public class Duration : XdmDuration
    {
        private readonly JDuration duration;

        /// <summary>
        /// Starts from an empty Java duration, whose parts can then be set through the properties.
        /// </summary>
        public Duration()
        {
            duration = new JDuration();
        }

        internal Duration(JDuration duration)
        {
            this.duration = duration;
        }

        public Duration(System.String duration)
        {
            try
            {
                this.duration = new JDuration(duration);
            }
            catch (IllegalArgumentException e)
            {
                throw new ArgumentOutOfRangeException(e.getMessage());
            }
        }

        public Duration(bool negative, int years, int months, int days,
            int hours, int minutes, decimal seconds)
        {            
            // The seconds reach BigDecimal through decimal.ToString in the invariant culture, so 1.5m arrives as "1.5" with
            // its fraction kept.
            duration = new JDuration(negative, years, months, days, hours, minutes,
                new BigDecimal(seconds.ToString(CultureInfo.InvariantCulture)));
        }

        public virtual int Years 
        {
            get { return duration.getYears(); }
            set { duration.setYears(value); }
        }

        public virtual int Months 
        {
            get { return duration.getMonths(); }
            set { duration.setMonths(value); }
        }

        public virtual int Days
        {
            get { return duration.getDays(); }
            set { duration.setDays(value); }
        }

        public virtual int Hours
        {
            get { return duration.getHours(); }
            set { duration.setHours(value); }
        }

        public virtual int Minutes
        {
            get { return duration.getMinutes(); }
            set { duration.setMinutes(value); }
        }
        
        public virtual long WholeSeconds 
        {
            get { return duration.getWholeSeconds(); }
            set { duration.setWholeSeconds(value); }
        }
        
        public decimal Seconds 
        {
            get
            {
                // The BigDecimal goes to a Java double and is then cast to decimal, so 1.5 comes
                // back as 1.5m.
                return (decimal) duration.getSeconds().doubleValue();
            }
        }
        
        public bool Positive 
        {
            get { return duration.isPositive(); }
        }
        
        public bool Negative 
        {
            get { return duration.isNegative(); }
        }

        public virtual bool Sign 
        {
            set { duration.setSign(value); }
        }

        public override bool Equals(object otherObj)
        {
            return otherObj is Duration && duration.equals(((Duration) otherObj).duration);
        }

        public override int GetHashCode()
        {
            // Hashing uses the Java hashCode so that it agrees with the Java equals used by
            // Equals.
            return duration.hashCode();
        }

        public override System.String ToString()
        {
            return duration.toString();
        }
    }
}
