/*
 * Wraps a Java time value and turns it into a DateTime field by field.
 */
using System;

namespace QuadeLio.Types
{
    /// <summary> Wrapper class for java type XSTime. </summary>
	internal class XSTimeImpl : XdmAtomicImpl, XSTime
	{
		private readonly com.lordarex.xcc.types.XSTime time;

		internal XSTimeImpl(com.lordarex.xcc.types.XSTime time) : base(time)
		{
			this.time = time;
		}

		/// <summary> Convert the calendar type data to a DateTime. </summary>
		public System.DateTime AsDate()
		{
		    java.util.Date d = time.asDate();
		    // java.util.Date counts years from 1900 and months from zero, so both are shifted; a
		    // month of 0 becomes 1. Milliseconds are not carried over.
		    return new DateTime(d.getYear() + 1900, d.getMonth() + 1, d.getDate(), 
                d.getHours(), d.getMinutes(), d.getSeconds());
		}
	}
}
