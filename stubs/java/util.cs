// Stand-in for IKVM's Java class library: the java.util and java.util.logging types and members this project's code calls.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace java.util
{
	public sealed class Locale
	{
		private readonly string language;
		private readonly string country;

		public Locale(string language, string country)
		{
			this.language = language.ToLowerInvariant();
			this.country = country.ToUpperInvariant();
		}

		public string getLanguage()
		{
			return language;
		}

		public string getCountry()
		{
			return country;
		}

		public bool equals(object obj)
		{
			return obj is Locale l && l.language == language && l.country == country;
		}

		// The current .NET culture: its two-letter language and the part of its name after the first '-'.
		public static Locale getDefault()
		{
			CultureInfo c = CultureInfo.CurrentCulture;
			int dash = c.Name.IndexOf('-');
			return new Locale(c.TwoLetterISOLanguageName, dash < 0 ? "" : c.Name.Substring(dash + 1));
		}
	}

	// A fixed offset from UTC under an ID; the zones here have no daylight saving time.
	public abstract class TimeZone
	{
		public const int LONG = 1;

		private readonly int rawOffset;
		private readonly string id;

		internal TimeZone(int rawOffset, string id)
		{
			this.rawOffset = rawOffset;
			this.id = id;
		}

		public string getID()
		{
			return id;
		}

		public int getRawOffset()
		{
			return rawOffset;
		}

		public int getDSTSavings()
		{
			return 0;
		}

		// The offset from UTC at the given UTC milliseconds: always the raw offset here.
		public int getOffset(long date)
		{
			return rawOffset;
		}

		/// <summary>
		/// Java gives a readable zone name here, such as "Central European Time", but this stub
		/// returns the ID and ignores both arguments.
		/// </summary>
		public string getDisplayName(bool daylight, int style)
		{
			return id;
		}

		// The machine's zone, from .NET's TimeZoneInfo.Local.
		public static TimeZone getDefault()
		{
			System.TimeZoneInfo z = System.TimeZoneInfo.Local;
			return new SimpleTimeZone((int)z.BaseUtcOffset.TotalMilliseconds, z.Id);
		}
	}

	public class SimpleTimeZone : TimeZone
	{
		public SimpleTimeZone(int rawOffset, string id) : base(rawOffset, id)
		{
		}
	}

	// Milliseconds since 1970-01-01 UTC, read in the local time zone like Java's deprecated getters.
	public class Date
	{
		private readonly System.DateTime local;

		public Date(long millis)
		{
			local = System.DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime;
		}

		public int getYear()
		{
			return local.Year - 1900;
		}

		public int getMonth()
		{
			return local.Month - 1;
		}

		public int getDate()
		{
			return local.Day;
		}

		public int getHours()
		{
			return local.Hour;
		}

		public int getMinutes()
		{
			return local.Minute;
		}

		public int getSeconds()
		{
			return local.Second;
		}
	}

	public abstract class Calendar
	{
		public const int YEAR = 1;
		public const int MONTH = 2;
		public const int DATE = 5;
	}

	public class GregorianCalendar : Calendar
	{
		private readonly int year;
		private readonly int month;
		private readonly int dayOfMonth;

		// month is 0-based, as in Java.
		public GregorianCalendar(int year, int month, int dayOfMonth)
		{
			this.year = year;
			this.month = month;
			this.dayOfMonth = dayOfMonth;
		}

		/// <summary>
		/// Fields come back exactly as given, while Java's lenient GregorianCalendar normalizes
		/// them first, so month 12 there reads as month 0 of the next year.
		/// </summary>
		public int get(int field)
		{
			switch (field)
			{
				case YEAR: return year;
				case MONTH: return month;
				case DATE: return dayOfMonth;
				default: throw new java.lang.IllegalArgumentException("Unsupported calendar field " + field);
			}
		}
	}

	public interface Iterator
	{
		bool hasNext();
		object next();
	}

	public interface Set
	{
		Iterator iterator();
	}

	public interface Map
	{
		object put(object key, object value);
		object get(object key);
		void clear();
		int size();
		Set keySet();
	}

	public interface List
	{
	}

	// Iterates a .NET sequence with Java's hasNext/next.
	internal sealed class EnumeratorIterator : Iterator
	{
		private readonly IEnumerator e;
		private bool ahead;
		private bool more;

		internal EnumeratorIterator(IEnumerable items)
		{
			e = items.GetEnumerator();
		}

		public bool hasNext()
		{
			if (!ahead)
			{
				more = e.MoveNext();
				ahead = true;
			}
			return more;
		}

		public object next()
		{
			if (!hasNext())
				throw new NoSuchElementException(null);
			ahead = false;
			return e.Current;
		}
	}

	internal sealed class KeySet : Set
	{
		private readonly IEnumerable keys;

		internal KeySet(IEnumerable keys)
		{
			this.keys = keys;
		}

		public Iterator iterator()
		{
			return new EnumeratorIterator(keys);
		}
	}

	public class LinkedHashMap : Map
	{
		private readonly OrderedDictionary<object, object> map = new OrderedDictionary<object, object>();

		public object put(object key, object value)
		{
			// OrderedDictionary throws on a null key, where Java's LinkedHashMap accepts one.
			map.TryGetValue(key, out object old);
			map[key] = value;
			return old;
		}

		public object get(object key)
		{
			return map.TryGetValue(key, out object value) ? value : null;
		}

		public void clear()
		{
			map.Clear();
		}

		public int size()
		{
			return map.Count;
		}

		public Set keySet()
		{
			return new KeySet(map.Keys);
		}
	}

	public class LinkedHashSet : Set
	{
		private readonly OrderedDictionary<object, bool> items;

		public LinkedHashSet(int initialCapacity)
		{
			items = new OrderedDictionary<object, bool>(initialCapacity);
		}

		public bool add(object item)
		{
			return items.TryAdd(item, true);
		}

		public Iterator iterator()
		{
			return new EnumeratorIterator(items.Keys);
		}
	}

	public class ArrayList : List
	{
		private readonly List<object> items = new List<object>();

		public bool add(object item)
		{
			items.Add(item);
			return true;
		}
	}

	public static class Collections
	{
		public static Map unmodifiableMap(Map m)
		{
			return new UnmodifiableMap(m);
		}

		private sealed class UnmodifiableMap : Map
		{
			private readonly Map m;

			internal UnmodifiableMap(Map m)
			{
				this.m = m;
			}

			public object put(object key, object value)
			{
				throw new java.lang.UnsupportedOperationException(null);
			}

			public object get(object key)
			{
				return m.get(key);
			}

			public void clear()
			{
				throw new java.lang.UnsupportedOperationException(null);
			}

			public int size()
			{
				return m.size();
			}

			public Set keySet()
			{
				return m.keySet();
			}
		}
	}

	public class NoSuchElementException : java.lang.Exception
	{
		public NoSuchElementException(string message) : base(message) { }
	}
}

namespace java.util.logging
{
	public sealed class Level
	{
		public static readonly Level FINEST = new Level("FINEST", 300);
		public static readonly Level FINER = new Level("FINER", 400);

		internal readonly string name;
		internal readonly int value;

		private Level(string name, int value)
		{
			this.name = name;
			this.value = value;
		}
	}

	// Loggers at Java's default level INFO, writing what they log to standard error like Java's console handler.
	public sealed class Logger
	{
		private const int DefaultLevel = 800;
		private readonly string name;

		private Logger(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gives a new logger on each call, where Java returns the same one for the same name.
		/// </summary>
		public static Logger getLogger(string name)
		{
			return new Logger(name);
		}

		public bool isLoggable(Level level)
		{
			return level.value >= DefaultLevel;
		}

		public void finest(string msg)
		{
			log(Level.FINEST, msg);
		}

		public void finer(string msg)
		{
			log(Level.FINER, msg);
		}

		private void log(Level level, string msg)
		{
			if (isLoggable(level))
				System.Console.Error.WriteLine(level.name + ": " + name + ": " + msg);
		}
	}
}
