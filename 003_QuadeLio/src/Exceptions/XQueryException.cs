using System;

namespace QuadeLio.Exceptions {
	/// <remarks>
	/// This exception represents failures in XQuery program execution. 
	/// Other exceptions may be thrown for unrelated conditions; for example,
	/// <see cref="RequestPermissionException"/> will 
	/// be thrown if the Session's security context does not possess the necessary 
	/// execute capability, and <see cref="RequestServerException"/> will be thrown
	/// for syntax errors in the query (compilation failures).
	/// </remarks>
	[Serializable]
	public class XQueryException : RequestServerException {
		private readonly com.lordarex.xcc.exceptions.XQueryException ex;

		internal XQueryException(com.lordarex.xcc.exceptions.XQueryException e, Request request)
			: base(e, request) {
			this.ex = e;
		}

		/// <summary>
		/// Retrieves the XQuery error code associated with the exception.
		///  </summary>
		///  <returns>The XQuery error code, or <code>NULL</code> if none was available</returns>
		public virtual String Code {
			get { return ex.getCode(); }
		}

		/// <summary>
		/// Retrieves the W3C-defined XQuery error code associated with the exception;
		/// note that this value may be <code>NULL</code> even if	the exception was 
		/// caused by an XQuery error.
		/// </summary>
		/// <returns>The W3C XQuery error code, or <code>NULL</code> if none was available</returns>
		public virtual String W3CCode {
			get {
				return ex.getW3CCode();
			}
		}

		/// <summary>
		/// Retrieves the version number of the XQuery that is associated with 
		/// this exception.
		/// </summary>
		/// <returns>The XQuery version, or <code>NULL</code> if none was available</returns>
		public virtual String XQueryVersion {
			get {
				return ex.getXQueryVersion();
			}
		}

		/// <summary>
		/// Retrieves a format string associated with the exception, having "elordarex-xdmp-error-arguments-N" elements where N is replaced by integer N-1 for N >= 1.
		/// </summary>
		/// <returns>The format string, or <code>NULL</code> if none was available</returns>
		public virtual String FormatString {
			get {
				return ex.getFormatString();
			}
		}

		/// <summary>
		/// Indicates if the XQuery request may be retried.
		/// </summary>
		/// <returns><code>true</code> if the query may be retried; otherwise <code>false</code></returns>
		public virtual Boolean Retryable {
			get {
				return ex.isRetryable();
			}
		}

		/// <summary>
		/// Retrieves data associated with the exception, such as substituion strings 
		/// corresponding to "elordarex-xdmp-error-arguments-N" expansions 
		/// in format string patterns in a xdmp-msg which match patterns in the 
		/// the format string.
		/// </summary>
		/// <returns>The data elements, or <code>NULL</code> if none was available</returns>
		public virtual String[] Data {
			get {
				return ex.getData();
			}
		}

		public virtual XQueryStackFrame[] Stack {
			get {
				com.lordarex.xcc.exceptions.XQueryStackFrame[] jsf = ex.getStack();
				XQueryStackFrame[] dnsf = new XQueryStackFrame[jsf.Length];
				for (int i = 0; i < jsf.Length; ++i) {
					dnsf[i] = new XQueryStackFrame(jsf[i]);
				}
				return dnsf;
			}
		}

        public override String ToString() {
            return ex.toString();
        }
    }
}
