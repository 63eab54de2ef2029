using System;
using System.Collections;

namespace QuadeLio.Types {
    /// <summary>
    /// Each instance holds one Java type constant, and the subclasses decide whether it denotes a
    /// sequence.
    /// </summary>
    public abstract class ValueType {
        private readonly com.lordarex.xcc.types.ValueType type;

        /// <summary>
        /// Each of these is created once per type when the class loads, and these instances are the
        /// values the table returns.
        /// </summary>
        public static readonly ValueType SEQUENCE = new ValueTypeImpl(com.lordarex.xcc.types.ValueType.SEQUENCE);
        public static readonly NodeType NODE = new NodeType(com.lordarex.xcc.types.ValueType.NODE);
        public static readonly NodeType ELEMENT = new NodeType(com.lordarex.xcc.types.ValueType.ELEMENT);
        public static readonly NodeType TEXT = new NodeType(com.lordarex.xcc.types.ValueType.TEXT);
        public static readonly NodeType BINARY = new NodeType(com.lordarex.xcc.types.ValueType.BINARY);
        /// <summary>
        /// Both untyped-atomic variants, and the XS and XDT duration variants below, get separate
        /// wrappers with their own table entries.
        /// </summary>
        public static readonly AtomicType XS_UNTYPED_ATOMIC = new AtomicType(com.lordarex.xcc.types.ValueType.XS_UNTYPED_ATOMIC);
        public static readonly AtomicType XDT_UNTYPED_ATOMIC = new AtomicType(com.lordarex.xcc.types.ValueType.XDT_UNTYPED_ATOMIC);
        public static readonly AtomicType XS_STRING = new AtomicType(com.lordarex.xcc.types.ValueType.XS_STRING);
        public static readonly AtomicType XS_BOOLEAN = new AtomicType(com.lordarex.xcc.types.ValueType.XS_BOOLEAN);
        public static readonly AtomicType XS_INTEGER = new AtomicType(com.lordarex.xcc.types.ValueType.XS_INTEGER);
        public static readonly AtomicType XS_DECIMAL = new AtomicType(com.lordarex.xcc.types.ValueType.XS_DECIMAL);
        public static readonly AtomicType XS_FLOAT = new AtomicType(com.lordarex.xcc.types.ValueType.XS_FLOAT);
        public static readonly AtomicType XS_DOUBLE = new AtomicType(com.lordarex.xcc.types.ValueType.XS_DOUBLE);
        public static readonly AtomicType XS_DURATION = new AtomicType(com.lordarex.xcc.types.ValueType.XS_DURATION);
        public static readonly AtomicType XS_DAY_TIME_DURATION = new AtomicType(com.lordarex.xcc.types.ValueType.XS_DAY_TIME_DURATION);
        public static readonly AtomicType XDT_DAY_TIME_DURATION = new AtomicType(com.lordarex.xcc.types.ValueType.XDT_DAY_TIME_DURATION);
        public static readonly AtomicType XS_YEAR_MONTH_DURATION = new AtomicType(com.lordarex.xcc.types.ValueType.XS_YEAR_MONTH_DURATION);
        public static readonly AtomicType XDT_YEAR_MONTH_DURATION = new AtomicType(com.lordarex.xcc.types.ValueType.XDT_YEAR_MONTH_DURATION);
        public static readonly AtomicType XS_DATE_TIME = new AtomicType(com.lordarex.xcc.types.ValueType.XS_DATE_TIME);
        public static readonly AtomicType XS_TIME = new AtomicType(com.lordarex.xcc.types.ValueType.XS_TIME);
        public static readonly AtomicType XS_DATE = new AtomicType(com.lordarex.xcc.types.ValueType.XS_DATE);
        public static readonly AtomicType XS_ANY_URI = new AtomicType(com.lordarex.xcc.types.ValueType.XS_ANY_URI);
        public static readonly AtomicType XS_QNAME = new AtomicType(com.lordarex.xcc.types.ValueType.XS_QNAME);
        public static readonly AtomicType XS_GDAY = new AtomicType(com.lordarex.xcc.types.ValueType.XS_GDAY);
        public static readonly AtomicType XS_GMONTH = new AtomicType(com.lordarex.xcc.types.ValueType.XS_GMONTH);
        public static readonly AtomicType XS_GMONTH_DAY = new AtomicType(com.lordarex.xcc.types.ValueType.XS_GMONTH_DAY);
        public static readonly AtomicType XS_GYEAR = new AtomicType(com.lordarex.xcc.types.ValueType.XS_GYEAR);
        public static readonly AtomicType XS_GYEAR_MONTH = new AtomicType(com.lordarex.xcc.types.ValueType.XS_GYEAR_MONTH);
        public static readonly AtomicType XS_HEX_BINARY = new AtomicType(com.lordarex.xcc.types.ValueType.XS_HEX_BINARY);
        public static readonly AtomicType XS_BASE64_BINARY = new AtomicType(com.lordarex.xcc.types.ValueType.XS_BASE64_BINARY);
		
        /// <summary>
        /// Keys are the Java constants and values are the wrappers. Lookup relies on the Java
        /// objects' Equals and GetHashCode.
        /// </summary>
        private static readonly Hashtable javaToDotNetMap = new Hashtable();

        /// <summary>
        /// Static field initializers run before this body, so every wrapper field already exists
        /// when it is added, even though the table is declared after them. Hashtable.Add throws on
        /// a duplicate key, so each Java constant listed here must be distinct, or type
        /// initialization fails.
        /// </summary>
        static ValueType() {
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.SEQUENCE, SEQUENCE);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.NODE, NODE);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.ELEMENT, ELEMENT);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.TEXT, TEXT);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.BINARY, BINARY);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_UNTYPED_ATOMIC, XS_UNTYPED_ATOMIC);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XDT_UNTYPED_ATOMIC, XDT_UNTYPED_ATOMIC);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_STRING, XS_STRING);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_BOOLEAN, XS_BOOLEAN);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_INTEGER, XS_INTEGER);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_DECIMAL, XS_DECIMAL);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_FLOAT, XS_FLOAT);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_DOUBLE, XS_DOUBLE);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_DURATION, XS_DURATION);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_DAY_TIME_DURATION, XS_DAY_TIME_DURATION);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XDT_DAY_TIME_DURATION, XDT_DAY_TIME_DURATION);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_YEAR_MONTH_DURATION, XS_YEAR_MONTH_DURATION);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XDT_YEAR_MONTH_DURATION, XDT_YEAR_MONTH_DURATION);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_DATE_TIME, XS_DATE_TIME);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_TIME, XS_TIME);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_DATE, XS_DATE);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_ANY_URI, XS_ANY_URI);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_QNAME, XS_QNAME);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_GDAY, XS_GDAY);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_GMONTH, XS_GMONTH);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_GMONTH_DAY, XS_GMONTH_DAY);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_GYEAR, XS_GYEAR);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_GYEAR_MONTH, XS_GYEAR_MONTH);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_HEX_BINARY, XS_HEX_BINARY);
            javaToDotNetMap.Add(com.lordarex.xcc.types.ValueType.XS_BASE64_BINARY, XS_BASE64_BINARY);
        }

        /// <summary>
        /// Internal, so only this assembly can create wrappers. The wrapped constant is kept for
        /// ToString and for handing back through JavaObject.
        /// </summary>
        internal ValueType(com.lordarex.xcc.types.ValueType type) {
            this.type = type;
        }

        /// <summary>
        /// Gives back the Java constant for code that must pass the type to the Java library.
        /// </summary>
        internal com.lordarex.xcc.types.ValueType JavaObject {
            get { return type; }
        }

        /// <summary>
        /// Each concrete subclass reports this; the base type has no rule of its own.
        /// </summary>
        public abstract bool Sequence { get; }

        /// <summary>
        /// Hashtable's indexer returns null for an unknown key, so the cast passes null through
        /// rather than throwing. Callers get null, not an exception, for unmapped types.
        /// </summary>
        internal static ValueType toDotNetType(com.lordarex.xcc.types.ValueType jtype) {
            return (ValueType)javaToDotNetMap[jtype];
        }

        /// <summary>
        /// The text comes from the Java type, so it matches the Java library's naming.
        /// </summary>
        public override String ToString() {
            return type.toString();
        }
    }
}
