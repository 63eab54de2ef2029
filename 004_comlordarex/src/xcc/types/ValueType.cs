/*
 * Holds a closed set of type constants that register themselves: each constructor stores its
 * object in a shared name table, which is how ItemType.forType finds a constant by its name. The
 * object's class marks its kind (plain ValueType for the sequence, NodeType for nodes, AtomicType
 * for atomic values), and isSequence, isNode and isAtomic only test that class. Equals is not
 * overridden, so two types match only when they are the same constant.
 */
using System.Collections.Generic;

namespace com.lordarex.xcc.types
{
	// The type of a value: the sequence type, or one of the item types below. Each constant is a distinct
	// object named by its schema type name, the name that travels in a result part's X-Type header.
	public class ValueType
	{
		/// <summary>
		/// Has to stay declared above the constants: static initializers run in text order, and
		/// every constant's constructor writes here, so if it were declared below them it would
		/// still be null at that point.
		/// </summary>
		internal static readonly Dictionary<string, ValueType> byName = new Dictionary<string, ValueType>();

		public static readonly ValueType SEQUENCE = new ValueType("sequence");
		public static readonly NodeType NODE = new NodeType("node");
		public static readonly NodeType ELEMENT = new NodeType("element");
		public static readonly NodeType TEXT = new NodeType("text");
		public static readonly NodeType BINARY = new NodeType("binary");
		public static readonly AtomicType XS_UNTYPED_ATOMIC = new AtomicType("xs:untypedAtomic");
		public static readonly AtomicType XDT_UNTYPED_ATOMIC = new AtomicType("xdt:untypedAtomic");
		public static readonly AtomicType XS_STRING = new AtomicType("xs:string");
		public static readonly AtomicType XS_BOOLEAN = new AtomicType("xs:boolean");
		public static readonly AtomicType XS_INTEGER = new AtomicType("xs:integer");
		public static readonly AtomicType XS_DECIMAL = new AtomicType("xs:decimal");
		public static readonly AtomicType XS_FLOAT = new AtomicType("xs:float");
		public static readonly AtomicType XS_DOUBLE = new AtomicType("xs:double");
		public static readonly AtomicType XS_DURATION = new AtomicType("xs:duration");
		public static readonly AtomicType XS_DAY_TIME_DURATION = new AtomicType("xs:dayTimeDuration");
		public static readonly AtomicType XDT_DAY_TIME_DURATION = new AtomicType("xdt:dayTimeDuration");
		public static readonly AtomicType XS_YEAR_MONTH_DURATION = new AtomicType("xs:yearMonthDuration");
		public static readonly AtomicType XDT_YEAR_MONTH_DURATION = new AtomicType("xdt:yearMonthDuration");
		public static readonly AtomicType XS_DATE_TIME = new AtomicType("xs:dateTime");
		public static readonly AtomicType XS_TIME = new AtomicType("xs:time");
		public static readonly AtomicType XS_DATE = new AtomicType("xs:date");
		public static readonly AtomicType XS_ANY_URI = new AtomicType("xs:anyURI");
		public static readonly AtomicType XS_QNAME = new AtomicType("xs:QName");
		public static readonly AtomicType XS_GDAY = new AtomicType("xs:gDay");
		public static readonly AtomicType XS_GMONTH = new AtomicType("xs:gMonth");
		public static readonly AtomicType XS_GMONTH_DAY = new AtomicType("xs:gMonthDay");
		public static readonly AtomicType XS_GYEAR = new AtomicType("xs:gYear");
		public static readonly AtomicType XS_GYEAR_MONTH = new AtomicType("xs:gYearMonth");
		public static readonly AtomicType XS_HEX_BINARY = new AtomicType("xs:hexBinary");
		public static readonly AtomicType XS_BASE64_BINARY = new AtomicType("xs:base64Binary");

		private readonly string name;

		internal ValueType(string name)
		{
			this.name = name;
			// The indexer overwrites, so a second type built with a name already in use would take
			// over the lookups for that name.
			byName[name] = this;
		}

		// Only SEQUENCE is a plain ValueType; the others are item types.
		public bool isSequence()
		{
			return !(this is ItemType);
		}

		/// <summary>
		/// Not an override of ToString, so string formatting of a type yields the class name; call
		/// this for the schema name.
		/// </summary>
		public string toString()
		{
			return name;
		}
	}

	public abstract class ItemType : ValueType
	{
		internal ItemType(string name) : base(name)
		{
		}

		// The type of that schema name (e.g. "xs:integer", "element"), or null for an unknown name.
		public static ValueType forType(string schemaTypeName)
		{
			ValueType type;
			// Dictionary throws on a null key, hence the null check. "sequence" is in the table
			// too, so forType("sequence") returns SEQUENCE, which is not an item type. Matching is
			// case-sensitive, so "xs:Integer" gives null.
			return schemaTypeName != null && byName.TryGetValue(schemaTypeName, out type) ? type : null;
		}

		public bool isNode()
		{
			return this is NodeType;
		}

		public bool isAtomic()
		{
			// True for every xs: and xdt: constant; the two spellings of one type, such as
			// xs:dayTimeDuration and xdt:dayTimeDuration, are different objects.
			return this is AtomicType;
		}
	}

	public sealed class AtomicType : ItemType
	{
		internal AtomicType(string name) : base(name)
		{
		}
	}

	public sealed class NodeType : ItemType
	{
		internal NodeType(string name) : base(name)
		{
		}
	}
}
