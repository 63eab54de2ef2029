/*
 * Declares the interfaces a data model value can implement: every value gives its ValueType and a
 * string, items add an item type and stream access, and sequences give their items by position.
 * Below XdmItem, the node and atomic interfaces follow the NodeType and AtomicType constants and
 * add an accessor only where a native form exists, such as long and int for xs:integer or byte
 * arrays for the binary types.
 */
namespace com.lordarex.xcc.types
{
	// The XQuery data model values a request binds and a result returns.
	public interface XdmValue
	{
		ValueType getValueType();
		string asString();
	}

	public interface XdmItem : XdmValue
	{
		ItemType getItemType();
		bool isCached();
		java.io.Reader asReader();
		java.io.InputStream asInputStream();
	}

	public interface XdmSequence : XdmValue
	{
		bool isEmpty();
		int size();
		XdmItem[] toArray();
		XdmItem itemAt(int index);
		string asString(string separator);
		string[] asStrings();
		/// <summary>
		/// A lowercase method, separate from object.ToString, so string formatting of a sequence
		/// does not use it.
		/// </summary>
		string toString();
	}

	public interface XdmVariable
	{
		XName getName();
		XdmValue getValue();
	}

	/// <summary>
	/// These carry no members, so the kind of a node or atomic value is told apart only by a type
	/// test with is or as.
	/// </summary>
	public interface XdmNode : XdmItem { }
	public interface XdmElement : XdmNode { }
	public interface XdmText : XdmNode { }

	public interface XdmBinary : XdmNode
	{
		byte[] asBinaryData();
		object asW3cNode();
	}

	public interface XdmAtomic : XdmItem { }
	public interface XSString : XdmAtomic { }
	public interface XSBoolean : XdmAtomic { }
	public interface XSDecimal : XdmAtomic { }
	public interface XSDateTime : XdmAtomic { }
	public interface XSAnyURI : XdmAtomic { }
	public interface XSQName : XdmAtomic { }
	public interface XSGDay : XdmAtomic { }
	public interface XSUntypedAtomic : XdmAtomic { }
	public interface XDTUntypedAtomic : XdmAtomic { }

	public interface XSInteger : XdmAtomic
	{
		long asPrimitiveLong();
		int asPrimitiveInt();
	}

	public interface XSFloat : XdmAtomic
	{
		float asPrimitiveFloat();
	}

	public interface XSDouble : XdmAtomic
	{
		double asPrimitiveDouble();
	}

	// Every duration type (xs:duration, the day-time and year-month ones in both namespaces) is an XSDuration.
	public interface XSDuration : XdmAtomic
	{
		Duration asDuration();
	}

	public interface XSTime : XdmAtomic
	{
		java.util.Date asDate();
	}

	public interface XSDate : XdmAtomic
	{
		java.util.Date asDate();
	}

	public interface XSGMonth : XdmAtomic
	{
		java.util.GregorianCalendar asGregorianCalendar();
	}

	public interface XSGMonthDay : XdmAtomic
	{
		java.util.GregorianCalendar asGregorianCalendar();
	}

	public interface XSGYear : XdmAtomic
	{
		java.util.GregorianCalendar asGregorianCalendar();
	}

	public interface XSGYearMonth : XdmAtomic
	{
		java.util.GregorianCalendar asGregorianCalendar();
	}

	public interface XSHexBinary : XdmAtomic
	{
		byte[] asBinaryData();
	}

	public interface XSBase64Binary : XdmAtomic
	{
		byte[] asBinaryData();
	}
}
