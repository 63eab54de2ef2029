/*
 * Builds the typed values of a query result. ItemFactory picks the item class from the X-Type
 * name: text, binary and other node types may keep their part on the wire, while atomic types
 * always get their bytes in memory. AbstractItem holds either those bytes or a one-shot PartInput
 * and hands the stream out once through take(). cache() reads the stream into memory, after which
 * the item can be read any number of times. The subclasses add typed accessors that parse the
 * UTF-8 text with the shared helpers for numbers, dates, times and Gregorian parts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using com.lordarex.xcc.types;

namespace com.lordarex.xcc.impl.handlers
{
	// Turns a part of a result (its X-Type name and content) into the typed item for that type.
	internal static class ItemFactory
	{
		// data: the value held in memory; otherwise live: the part still on the wire, readable once.
		public static AbstractItem newItem(ItemType type, byte[] data, PartInput live)
		{
			// Only these three kinds receive the live stream; every atomic constructor below
			// passes null for it.
			if (type == types.ValueType.TEXT)
				return new TextItem(type, data, live);
			if (type == types.ValueType.BINARY)
				return new BinaryItem(type, data, live);
			if (type.isNode())
				return new ElementItem(type, data, live);
			switch (type.toString())
			{
				case "xs:string": return new XSStringImpl(type, data);
				case "xs:boolean": return new XSBooleanImpl(type, data);
				case "xs:integer": return new XSIntegerImpl(type, data);
				case "xs:decimal": return new XSDecimalImpl(type, data);
				case "xs:float": return new XSFloatImpl(type, data);
				case "xs:double": return new XSDoubleImpl(type, data);
				case "xs:dateTime": return new XSDateTimeImpl(type, data);
				case "xs:time": return new XSTimeImpl(type, data);
				case "xs:date": return new XSDateImpl(type, data);
				case "xs:anyURI": return new XSAnyURIImpl(type, data);
				case "xs:QName": return new XSQNameImpl(type, data);
				case "xs:gDay": return new XSGDayImpl(type, data);
				case "xs:gMonth": return new XSGMonthImpl(type, data);
				case "xs:gMonthDay": return new XSGMonthDayImpl(type, data);
				case "xs:gYear": return new XSGYearImpl(type, data);
				case "xs:gYearMonth": return new XSGYearMonthImpl(type, data);
				case "xs:hexBinary": return new XSHexBinaryImpl(type, data);
				case "xs:base64Binary": return new XSBase64BinaryImpl(type, data);
				case "xs:untypedAtomic": return new XSUntypedAtomicImpl(type, data);
				case "xdt:untypedAtomic": return new XDTUntypedAtomicImpl(type, data);
				// Every type name not listed above, xs:duration among them, gets the duration
				// class, whose asDuration throws IllegalArgumentException when the text is not a
				// duration.
				default: return new XSDurationImpl(type, data);
			}
		}

		// A value the client binds to a variable, from its lexical form.
		public static AbstractItem newValue(types.ValueType type, string lexical)
		{
			// A null lexical form becomes empty bytes. Because the data is never null, the value
			// is cached from the start.
			return newItem((ItemType)type, Encoding.UTF8.GetBytes(lexical ?? ""), null);
		}
	}

	// An item's value as bytes (UTF-8 text for everything but binary nodes). Atomic values are always held in
	// memory; a node of a streaming result stays on the wire until it is read, and can be read once.
	internal abstract class AbstractItem : XdmItem
	{
		private readonly ItemType type;
		private byte[] data;
		/// <summary>
		/// Non-null only while the value is still on the wire and has not been taken; take() sets
		/// it back to null.
		/// </summary>
		private PartInput live;

		protected AbstractItem(ItemType type, byte[] data, PartInput live)
		{
			this.type = type;
			this.data = data;
			// The stream is dropped when data is present, so a cached item never reads from the
			// wire.
			this.live = data == null ? live : null;
		}

		public types.ValueType getValueType() { return type; }
		public ItemType getItemType() { return type; }
		public bool isCached() { return data != null; }

		public bool isFetchable()
		{
			// True while the bytes are in memory, or while the stream has not been taken and the
			// reader has not moved on to a later part.
			return data != null || (live != null && !live.done);
		}

		public void cache()
		{
			// Fills data once. If the stream was already taken or passed, take() throws
			// IllegalStateException.
			if (data == null)
				data = StreamInput.readAll(take());
		}

		public string asString()
		{
			// The UTF-8 text is decoded on each call. For an uncached item, the first call uses up
			// the stream and a second call throws.
			return Encoding.UTF8.GetString(bytes());
		}

		public java.io.Reader asReader()
		{
			return new CharsReader(asString());
		}

		public java.io.InputStream asInputStream()
		{
			// A cached item gives a new read-only stream on each call; an uncached one gives away
			// its stream, after which it cannot be read again.
			return data != null ? new StreamInput(new MemoryStream(data, false)) : take();
		}

		protected byte[] bytes()
		{
			// The bytes read from the stream are not kept, so only cache() makes an item readable
			// more than once.
			return data ?? StreamInput.readAll(take());
		}

		private java.io.InputStream take()
		{
			if (live == null || live.done)
				throw new java.lang.IllegalStateException("The value of this streaming item has been read already or passed");
			// live is cleared before the stream is returned, so a second caller gets
			// IllegalStateException rather than a half-read stream.
			java.io.InputStream s = live;
			live = null;
			return s;
		}

		// Values of the same type with the same bytes are equal; a value still on the wire only equals itself.
		public override bool Equals(object obj)
		{
			AbstractItem other = obj as AbstractItem;
			if (other == this)
				return true;
			return other != null && other.type == type && data != null && other.data != null && data.AsSpan().SequenceEqual(other.data);
		}

		public override int GetHashCode()
		{
			// Uses the type alone, so the hash does not change when an item is cached later, and
			// equal items, which share a type, hash the same.
			return type.GetHashCode();
		}

		public override string ToString()
		{
			return data != null ? asString() : "[" + type.toString() + ", not yet read]";
		}

		protected static double toDouble(string s)
		{
			s = s.Trim();
			// INF and -INF are the schema spellings that are handled here; other text, after
			// trimming, goes to double.Parse with the invariant culture, which also accepts NaN.
			return s == "INF" ? double.PositiveInfinity : s == "-INF" ? double.NegativeInfinity
				: double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Year of four or more digits with an optional minus, then month and day, then an optional
		/// zone in group 4. DateTime accepts only years 1 to 9999, so other years throw in date().
		/// </summary>
		private static readonly Regex dateForm = new Regex(@"^(-?\d{4,})-(\d\d)-(\d\d)(Z|[+-]\d\d:\d\d)?$");
		/// <summary>
		/// The fraction of the seconds is matched but not captured, so "12:30:45.75" becomes
		/// 12:30:45.
		/// </summary>
		private static readonly Regex timeForm = new Regex(@"^(\d\d):(\d\d):(\d\d)(?:\.\d+)?(Z|[+-]\d\d:\d\d)?$");
		/// <summary>
		/// Groups 1 and 2 are the year and month of the year form; groups 3 and 4 are the month and
		/// day of the "--" form. The zone is matched but not captured, so it is ignored.
		/// </summary>
		private static readonly Regex gregorianForm = new Regex(@"^(?:(-?\d{4,})(?:-(\d\d))?|--(\d\d)(?:-(\d\d))?)(?:Z|[+-]\d\d:\d\d)?$");

		// A java.util.Date for that local time, or for that time in the given zone.
		private static java.util.Date date(int y, int mo, int d, int h, int mi, int s, string zone)
		{
			DateTime dt = new DateTime(y, mo, d, h, mi, s);
			TimeSpan offset = zone == "" ? TimeZoneInfo.Local.GetUtcOffset(dt)
				: zone == "Z" ? TimeSpan.Zero : TimeSpan.Parse(zone.TrimStart('+'), CultureInfo.InvariantCulture);
			return new java.util.Date(new DateTimeOffset(dt, offset).ToUnixTimeMilliseconds());
		}

		protected java.util.Date dateValue()
		{
			Match m = dateForm.Match(asString().Trim());
			if (!m.Success)
				throw new java.lang.IllegalArgumentException("Invalid xs:date: " + asString());
			// A date is taken at midnight in its zone, or in local time when it has no zone.
			return date(num(m, 1), num(m, 2), num(m, 3), 0, 0, 0, m.Groups[4].Value);
		}

		// A time on 1970-01-01.
		protected java.util.Date timeValue()
		{
			Match m = timeForm.Match(asString().Trim());
			if (!m.Success)
				throw new java.lang.IllegalArgumentException("Invalid xs:time: " + asString());
			return date(1970, 1, 1, num(m, 1), num(m, 2), num(m, 3), m.Groups[4].Value);
		}

		// gYear "2024", gYearMonth "2024-05", gMonth "--05", gMonthDay "--05-06": the parts given, and 1970,
		// January and the 1st for the others; the month 0-based as in Java.
		protected java.util.GregorianCalendar gregorianValue()
		{
			Match m = gregorianForm.Match(asString().Trim());
			if (!m.Success)
				throw new java.lang.IllegalArgumentException("Invalid " + type.toString() + ": " + asString());
			// "--05-06" fills groups 3 and 4, which gives GregorianCalendar(1970, 4, 6). "2024"
			// fills only group 1, which gives month index 0 and day 1.
			int month = m.Groups[2].Success ? num(m, 2) : m.Groups[3].Success ? num(m, 3) : 1;
			return new java.util.GregorianCalendar(m.Groups[1].Success ? num(m, 1) : 1970, month - 1, m.Groups[4].Success ? num(m, 4) : 1);
		}

		private static int num(Match m, int group)
		{
			return int.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
		}
	}

	internal sealed class ElementItem : AbstractItem, XdmElement
	{
		/// <summary>
		/// ItemFactory builds this class for every node type other than text and binary.
		/// </summary>
		public ElementItem(ItemType t, byte[] d, PartInput l) : base(t, d, l) { }
	}

	internal sealed class TextItem : AbstractItem, XdmText
	{
		public TextItem(ItemType t, byte[] d, PartInput l) : base(t, d, l) { }
	}

	internal sealed class BinaryItem : AbstractItem, XdmBinary
	{
		public BinaryItem(ItemType t, byte[] d, PartInput l) : base(t, d, l) { }
		/// <summary>
		/// For an uncached item, this uses up the stream like asString.
		/// </summary>
		public byte[] asBinaryData() { return bytes(); }
		// A binary node has no DOM form.
		public object asW3cNode() { return null; }
	}

	internal sealed class XSStringImpl : AbstractItem, XSString
	{
		public XSStringImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XSBooleanImpl : AbstractItem, XSBoolean
	{
		public XSBooleanImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XSIntegerImpl : AbstractItem, XSInteger
	{
		public XSIntegerImpl(ItemType t, byte[] d) : base(t, d, null) { }
		/// <summary>
		/// xs:integer text outside the range of long makes long.Parse throw OverflowException.
		/// </summary>
		public long asPrimitiveLong() { return long.Parse(asString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture); }
		/// <summary>
		/// In the default unchecked context, the cast keeps the low 32 bits, so 2147483648 becomes
		/// -2147483648.
		/// </summary>
		public int asPrimitiveInt() { return (int)asPrimitiveLong(); }
	}

	internal sealed class XSDecimalImpl : AbstractItem, XSDecimal
	{
		public XSDecimalImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XSFloatImpl : AbstractItem, XSFloat
	{
		public XSFloatImpl(ItemType t, byte[] d) : base(t, d, null) { }
		/// <summary>
		/// Parsed as a double and then narrowed, so INF and -INF stay infinite.
		/// </summary>
		public float asPrimitiveFloat() { return (float)toDouble(asString()); }
	}

	internal sealed class XSDoubleImpl : AbstractItem, XSDouble
	{
		public XSDoubleImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public double asPrimitiveDouble() { return toDouble(asString()); }
	}

	internal sealed class XSDurationImpl : AbstractItem, XSDuration
	{
		public XSDurationImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public Duration asDuration() { return new Duration(asString().Trim()); }
	}

	internal sealed class XSDateTimeImpl : AbstractItem, XSDateTime
	{
		public XSDateTimeImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XSTimeImpl : AbstractItem, XSTime
	{
		public XSTimeImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public java.util.Date asDate() { return timeValue(); }
	}

	internal sealed class XSDateImpl : AbstractItem, XSDate
	{
		public XSDateImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public java.util.Date asDate() { return dateValue(); }
	}

	internal sealed class XSAnyURIImpl : AbstractItem, XSAnyURI
	{
		public XSAnyURIImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XSQNameImpl : AbstractItem, XSQName
	{
		public XSQNameImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XSGDayImpl : AbstractItem, XSGDay
	{
		public XSGDayImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XSGMonthImpl : AbstractItem, XSGMonth
	{
		public XSGMonthImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public java.util.GregorianCalendar asGregorianCalendar() { return gregorianValue(); }
	}

	internal sealed class XSGMonthDayImpl : AbstractItem, XSGMonthDay
	{
		public XSGMonthDayImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public java.util.GregorianCalendar asGregorianCalendar() { return gregorianValue(); }
	}

	internal sealed class XSGYearImpl : AbstractItem, XSGYear
	{
		public XSGYearImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public java.util.GregorianCalendar asGregorianCalendar() { return gregorianValue(); }
	}

	internal sealed class XSGYearMonthImpl : AbstractItem, XSGYearMonth
	{
		public XSGYearMonthImpl(ItemType t, byte[] d) : base(t, d, null) { }
		public java.util.GregorianCalendar asGregorianCalendar() { return gregorianValue(); }
	}

	internal sealed class XSHexBinaryImpl : AbstractItem, XSHexBinary
	{
		public XSHexBinaryImpl(ItemType t, byte[] d) : base(t, d, null) { }
		/// <summary>
		/// Either case of hex digit is accepted; text of odd length makes Convert.FromHexString
		/// throw FormatException.
		/// </summary>
		public byte[] asBinaryData() { return Convert.FromHexString(asString().Trim()); }
	}

	internal sealed class XSBase64BinaryImpl : AbstractItem, XSBase64Binary
	{
		public XSBase64BinaryImpl(ItemType t, byte[] d) : base(t, d, null) { }
		/// <summary>
		/// Surrounding whitespace is trimmed before decoding; other invalid text throws
		/// FormatException.
		/// </summary>
		public byte[] asBinaryData() { return Convert.FromBase64String(asString().Trim()); }
	}

	internal sealed class XSUntypedAtomicImpl : AbstractItem, XSUntypedAtomic
	{
		public XSUntypedAtomicImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}

	internal sealed class XDTUntypedAtomicImpl : AbstractItem, XDTUntypedAtomic
	{
		public XDTUntypedAtomicImpl(ItemType t, byte[] d) : base(t, d, null) { }
	}
}
