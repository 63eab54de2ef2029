/*
 * The read-only parts of a duration: its sign, years, months, days, hours, minutes, and its
 * seconds either whole or as a decimal.
 */
namespace QuadeLio.Types
{
    public interface XdmDuration
    {
        bool Positive { get; }

        bool Negative { get; }

        decimal Seconds { get; }

        long WholeSeconds { get; }
        
        int Years { get; }

        int Months { get; }

        int Days { get; }

        int Hours { get; }

        int Minutes { get; }
    }
}
