/*
 * Wraps three kinds of Java atomic values from the underlying library: URIs, base64 binary and
 * durations. Each class keeps a typed reference to the Java value alongside the base atomic
 * wrapper and converts it on request: the URI into System.Uri, the binary into its byte array and
 * the duration into a Duration wrapper. One duration class serves the day-time and year-month
 * interfaces of both the XS and XDT families.
 */
using System;
using com.lordarex.xcc.types ;
using java.net ;
using QuadeLio.Exceptions ;

namespace QuadeLio.Types
{
	class XSAnyURIImpl : XdmAtomicImpl, XSAnyURI
	{
		private com.lordarex.xcc.types.XSAnyURI uri;

		internal XSAnyURIImpl(com.lordarex.xcc.types.XSAnyURI uri):base(uri) 
		{
			this.uri = uri;
		}

		public System.Uri AsUri()
		{
			try
			{
				 // The URI text is parsed by System.Uri, so a relative or malformed string throws
				 // UriFormatException, which ExceptionMapper passes through unchanged.
				 return new System.Uri(uri.asString());
			}
			catch(System.Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
		}
	}

	class XSBase64BinaryImpl : XdmAtomicImpl, XSBase64Binary
	{
		private com.lordarex.xcc.types.XSBase64Binary binary;

		internal XSBase64BinaryImpl(com.lordarex.xcc.types.XSBase64Binary binary)
			:base(binary)
		{
			this.binary = binary;
		}

		public byte[] AsBinaryData()
		{
			return binary.asBinaryData();
		}
	}

	class XSDurationImpl : XdmAtomicImpl, XSDayTimeDuration, XSYearMonthDuration, XDTDayTimeDuration, XDTYearMonthDuration
	{
		private com.lordarex.xcc.types.XSDuration duration;

		internal XSDurationImpl(com.lordarex.xcc.types.XSDuration duration)
			: base(duration)
		{
			this.duration = duration;
		}

		public XdmDuration AsDuration()
		{
			return new Duration(duration.asDuration());
		}
	}

}
