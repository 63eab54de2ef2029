/*
 * Holds an xs:duration as a sign flag and six separate fields and converts it to and from its
 * lexical form. The string constructor matches a regex and rejects forms with nothing after P or
 * T. The sign flag counts only when some field is non-zero, so isPositive, isNegative and equals
 * all treat a zero duration as unsigned. toString writes only the non-zero parts, and hashCode
 * hashes that text so equal durations hash the same.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace com.lordarex.xcc.types
{
	// A mutable xs:duration: a sign, years, months, days, hours, minutes and (decimal) seconds.
	public class Duration
	{
		/// <summary>
		/// Group 1 is the sign, groups 2 to 4 are years, months and days, and groups 5 to 7 are
		/// hours, minutes and seconds; an M before T means months and an M after T means minutes.
		/// Seconds may look like "6", "6.", "6.5" or ".5".
		/// </summary>
		private static readonly Regex lexical = new Regex(
			@"^(-)?P(?:(\d+)Y)?(?:(\d+)M)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+(?:\.\d*)?|\.\d+)S)?)?$");

		private bool negative;
		private int years, months, days, hours, minutes;
		private decimal seconds;

		public Duration()
		{
		}

		// Reads the lexical form, e.g. "-P1Y2M3DT4H5M6.5S"; throws IllegalArgumentException if it is not one.
		public Duration(string lexicalForm)
		{
			Match m = lexicalForm == null ? Match.Empty : lexical.Match(lexicalForm);
			// Every part of the regex is optional, so "P", "-P", "PT" and "P1YT" match; the
			// EndsWith checks turn them away. A null form gives Match.Empty and throws before
			// EndsWith runs.
			if (!m.Success || lexicalForm.EndsWith('P') || lexicalForm.EndsWith('T'))
				throw new java.lang.IllegalArgumentException("Invalid duration: " + lexicalForm);
			negative = m.Groups[1].Success;
			// A number too large for int makes int.Parse throw OverflowException.
			years = part(m, 2);
			months = part(m, 3);
			days = part(m, 4);
			hours = part(m, 5);
			minutes = part(m, 6);
			seconds = m.Groups[7].Success ? decimal.Parse(m.Groups[7].Value, CultureInfo.InvariantCulture) : 0m;
		}

		public Duration(bool negative, int years, int months, int days, int hours, int minutes, java.math.BigDecimal seconds)
		{
			this.negative = negative;
			this.years = years;
			this.months = months;
			this.days = days;
			this.hours = hours;
			this.minutes = minutes;
			this.seconds = seconds == null ? 0m : (decimal)seconds.doubleValue();
		}

		private static int part(Match m, int group)
		{
			return m.Groups[group].Success ? int.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
		}

		public int getYears() { return years; }
		public void setYears(int value) { years = value; }
		public int getMonths() { return months; }
		public void setMonths(int value) { months = value; }
		public int getDays() { return days; }
		public void setDays(int value) { days = value; }
		public int getHours() { return hours; }
		public void setHours(int value) { hours = value; }
		public int getMinutes() { return minutes; }
		public void setMinutes(int value) { minutes = value; }

		public long getWholeSeconds()
		{
			return (long)decimal.Truncate(seconds);
		}

		// Replaces the whole seconds and keeps the fraction.
		public void setWholeSeconds(long value)
		{
			// The fraction is kept: with 6.5 seconds, setWholeSeconds(10) gives 10.5.
			seconds = value + (seconds - decimal.Truncate(seconds));
		}

		public java.math.BigDecimal getSeconds()
		{
			// Built from the decimal's invariant text, so the scale is kept: "6.50S" gives 6.50.
			return new java.math.BigDecimal(seconds.ToString(CultureInfo.InvariantCulture));
		}

		private bool isZero()
		{
			return years == 0 && months == 0 && days == 0 && hours == 0 && minutes == 0 && seconds == 0m;
		}

		public bool isPositive()
		{
			return !negative && !isZero();
		}

		public bool isNegative()
		{
			return negative && !isZero();
		}

		// true makes the duration negative.
		public void setSign(bool negative)
		{
			this.negative = negative;
		}

		public bool equals(object obj)
		{
			Duration d = obj as Duration;
			// isNegative is compared rather than the flag, so "-PT0S" equals "PT0S"; decimal
			// equality ignores scale, so 6.5 equals 6.50.
			return d != null && d.isNegative() == isNegative() && d.years == years && d.months == months && d.days == days
				&& d.hours == hours && d.minutes == minutes && d.seconds == seconds;
		}

		public int hashCode()
		{
			return toString().GetHashCode();
		}

		public string toString()
		{
			// A zero duration always prints as "PT0S", whatever its sign flag.
			if (isZero())
				return "PT0S";
			StringBuilder sb = new StringBuilder(negative ? "-P" : "P");
			if (years != 0) sb.Append(years).Append('Y');
			if (months != 0) sb.Append(months).Append('M');
			if (days != 0) sb.Append(days).Append('D');
			if (hours != 0 || minutes != 0 || seconds != 0m)
			{
				sb.Append('T');
				if (hours != 0) sb.Append(hours).Append('H');
				if (minutes != 0) sb.Append(minutes).Append('M');
				// The format prints up to 28 decimals with no trailing zeros and no exponent, so
				// 6.50 prints as "6.5".
				if (seconds != 0m) sb.Append(seconds.ToString("0.############################", CultureInfo.InvariantCulture)).Append('S');
			}
			return sb.ToString();
		}
	}
}
