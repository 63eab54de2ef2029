/*
 * One frame of an XQuery error's stack, read from the Java frame.
 */
using System;

namespace QuadeLio.Exceptions
{
	/// <summary> A stack frame of an XQueryException: the module URI, line number and operation.</summary>
	public class XQueryStackFrame
	{
		private readonly com.lordarex.xcc.exceptions.XQueryStackFrame frame;

		internal XQueryStackFrame(com.lordarex.xcc.exceptions.XQueryStackFrame frame)
		{
			this.frame = frame;
		}

		public virtual String Uri
		{
			get { return frame.getUri(); }
		}

		public virtual int LineNumber
		{
			get { return frame.getLineNumber(); }
		}

		public virtual String Operation
		{
			get { return frame.getOperation(); }
		}

		public override String ToString()
		{
			return frame.toString();
		}
	}
}
