/*
 * Wraps a Java xs:dateTime and reads its lexical form as a local DateTime; a value with a time zone
 * is converted to local time.
 */
using System;

namespace QuadeLio.Types
{
	internal class XSDateTimeImpl : XdmAtomicImpl, XSDateTime
	{
		private readonly com.lordarex.xcc.types.XSDateTime dateTime;

		internal XSDateTimeImpl(com.lordarex.xcc.types.XSDateTime dateTime) : base(dateTime)
		{
			this.dateTime = dateTime;
		}

		public DateTime AsDate()
		{
			return System.Xml.XmlConvert.ToDateTime(dateTime.asString(), System.Xml.XmlDateTimeSerializationMode.Local);
		}
	}
}
