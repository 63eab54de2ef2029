// Stand-in for IKVM's Java class library: the java.lang types and members this project's code calls.
// Inside namespace java.lang the class java.lang.System hides the .NET namespace, hence global::System.
using global::System.Diagnostics;
using global::System.Globalization;
using global::System.Text;
using global::System.Text.RegularExpressions;

namespace java.lang
{
	public class Object
	{
		public virtual string toString()
		{
			return getClass().getName() + "@" + GetHashCode().ToString("x");
		}

		public Class getClass()
		{
			return new Class(GetType());
		}
	}

	public sealed class Class
	{
		private readonly global::System.Type type;

		internal Class(global::System.Type type)
		{
			this.type = type;
		}

		public string getName()
		{
			return type.FullName;
		}
	}

	// Java's String methods as IKVM exposes them for System.String.
	public static class String
	{
		public static byte[] instancehelper_getBytes(string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}

		public static byte[] instancehelper_getBytes(string s, string charsetName)
		{
			return Encoding.GetEncoding(charsetName).GetBytes(s);
		}

		/// <summary>
		/// Lowercases with the invariant culture, while Java's toLowerCase() uses the default
		/// locale, so under a Turkish locale Java turns "I" into a dotless i where this stub gives
		/// "i".
		/// </summary>
		public static string instancehelper_toLowerCase(string s)
		{
			return s.ToLowerInvariant();
		}

		public static bool instancehelper_startsWith(string s, string prefix)
		{
			return s.StartsWith(prefix, global::System.StringComparison.Ordinal);
		}

		public static string[] instancehelper_split(string s, string regex)
		{
			return instancehelper_split(s, regex, 0);
		}

		// Java's Pattern.split: limit > 0 gives at most limit parts, the last keeping the rest; limit 0 drops
		// trailing empty strings; a zero-width match at the start gives no leading empty string.
		public static string[] instancehelper_split(string s, string regex, int limit)
		{
			var parts = new global::System.Collections.Generic.List<string>();
			int index = 0;
			for (Match m = Regex.Match(s, regex); m.Success; m = m.NextMatch())
			{
				if (limit > 0 && parts.Count >= limit - 1)
					break;
				if (m.Index == 0 && m.Length == 0)
					continue;
				parts.Add(s.Substring(index, m.Index - index));
				index = m.Index + m.Length;
			}
			if (index == 0)
				return new string[] { s };
			parts.Add(s.Substring(index));
			int size = parts.Count;
			if (limit == 0)
				while (size > 0 && parts[size - 1].Length == 0)
					size--;
			return parts.GetRange(0, size).ToArray();
		}

		public static string newhelper(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}
	}

	public sealed class StringBuilder
	{
		private readonly global::System.Text.StringBuilder sb;

		public StringBuilder()
		{
			sb = new global::System.Text.StringBuilder();
		}

		public StringBuilder(int capacity)
		{
			sb = new global::System.Text.StringBuilder(capacity);
		}

		public StringBuilder append(string s)
		{
			sb.Append(s ?? "null");
			return this;
		}

		public StringBuilder append(bool b)
		{
			sb.Append(b ? "true" : "false");
			return this;
		}

		public StringBuilder append(int i)
		{
			sb.Append(i.ToString(CultureInfo.InvariantCulture));
			return this;
		}

		public StringBuilder append(long l)
		{
			sb.Append(l.ToString(CultureInfo.InvariantCulture));
			return this;
		}

		public StringBuilder append(char c)
		{
			sb.Append(c);
			return this;
		}

		public int length()
		{
			return sb.Length;
		}

		public string toString()
		{
			return sb.ToString();
		}
	}

	public sealed class StringBuffer
	{
		private readonly global::System.Text.StringBuilder sb;

		public StringBuffer(int capacity)
		{
			sb = new global::System.Text.StringBuilder(capacity);
		}

		public StringBuffer append(string s)
		{
			sb.Append(s ?? "null");
			return this;
		}

		public override string ToString()
		{
			return sb.ToString();
		}
	}

	public sealed class Integer
	{
		private readonly int value;

		public Integer(int value)
		{
			this.value = value;
		}

		public static int parseInt(string s)
		{
			return parse(s, 10, s);
		}

		// Java's decode: optional sign, then 0x/0X/# for hex, a leading 0 for octal, else decimal.
		public static Integer decode(string s)
		{
			if (s == null || s.Length == 0)
				throw new NumberFormatException("Zero length string");
			int i = 0;
			bool negative = s[0] == '-';
			if (s[0] == '-' || s[0] == '+')
				i++;
			int radix = 10;
			if (string.CompareOrdinal(s, i, "0x", 0, 2) == 0 || string.CompareOrdinal(s, i, "0X", 0, 2) == 0)
			{
				radix = 16;
				i += 2;
			}
			else if (string.CompareOrdinal(s, i, "#", 0, 1) == 0)
			{
				radix = 16;
				i++;
			}
			else if (string.CompareOrdinal(s, i, "0", 0, 1) == 0 && s.Length > i + 1)
			{
				radix = 8;
				i++;
			}
			string digits = s.Substring(i);
			if (digits.StartsWith('-') || digits.StartsWith('+'))
				throw new NumberFormatException("Sign character in wrong position");
			return new Integer(parse((negative ? "-" : "") + digits, radix, s));
		}

		private static int parse(string s, int radix, string input)
		{
			if (s == null)
				throw new NumberFormatException("Cannot parse null string");
			int i = (s.Length > 0 && (s[0] == '-' || s[0] == '+')) ? 1 : 0;
			if (i == s.Length)
				throw new NumberFormatException("For input string: \"" + input + "\"");
			long result = 0;
			for (; i < s.Length; i++)
			{
				// Only ASCII digits and the letters a to f count here, while Java's
				// Character.digit also takes other Unicode digits, such as Arabic-Indic ones,
				// which this stub rejects.
				int digit = "0123456789abcdef".IndexOf(char.ToLowerInvariant(s[i]));
				if (digit < 0 || digit >= radix)
					throw new NumberFormatException("For input string: \"" + input + "\"");
				result = result * radix + digit;
				if (result > 1L + int.MaxValue)
					throw new NumberFormatException("For input string: \"" + input + "\"");
			}
			if (s[0] == '-')
				result = -result;
			if (result > int.MaxValue)
				throw new NumberFormatException("For input string: \"" + input + "\"");
			return (int)result;
		}
	}

	public static class Math
	{
		public static long min(long a, long b)
		{
			return global::System.Math.Min(a, b);
		}
	}

	public static class System
	{
		/// <summary>
		/// Bad ranges or element types throw .NET's own exceptions from Array.Copy, such as
		/// ArgumentException or ArrayTypeMismatchException, not Java's IndexOutOfBoundsException or
		/// ArrayStoreException.
		/// </summary>
		public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
		{
			global::System.Array.Copy((global::System.Array)src, srcPos, (global::System.Array)dest, destPos, length);
		}
	}

	public class Throwable : global::System.Exception
	{
		private readonly string message;
		private StackFrame[] stackTrace;

		public Throwable(string message) : base(message)
		{
			this.message = message;
		}

		public Throwable(string message, global::System.Exception cause) : base(message, cause)
		{
			this.message = message;
		}

		public string getMessage()
		{
			return message;
		}

		public global::System.Exception getCause()
		{
			return InnerException;
		}

		public virtual string toString()
		{
			string msg = getMessage();
			return msg == null ? GetType().FullName : GetType().FullName + ": " + msg;
		}

		public static string instancehelper_getMessage(global::System.Exception e)
		{
			return e is Throwable t ? t.getMessage() : e.Message;
		}

		public static StackFrame[] instancehelper_getStackTrace(global::System.Exception e)
		{
			return (e as Throwable)?.stackTrace ?? new StackTrace(e, true).GetFrames();
		}

		/// <summary>
		/// A null array is stored, and reading then falls back to the .NET frames, whereas Java's
		/// setStackTrace throws NullPointerException on null.
		/// </summary>
		public static void instancehelper_setStackTrace(global::System.Exception e, StackFrame[] stackTrace)
		{
			if (e is Throwable t)
				t.stackTrace = stackTrace;
		}
	}

	public class Exception : Throwable
	{
		public Exception(string message) : base(message) { }
		public Exception(string message, global::System.Exception cause) : base(message, cause) { }
	}

	public class IllegalArgumentException : Exception
	{
		public IllegalArgumentException(string message) : base(message) { }
	}

	public class NumberFormatException : IllegalArgumentException
	{
		public NumberFormatException(string message) : base(message) { }
	}

	public class IllegalStateException : Exception
	{
		public IllegalStateException(string message) : base(message) { }
	}

	public class UnsupportedOperationException : Exception
	{
		public UnsupportedOperationException(string message) : base(message) { }
	}
}
