using System.Text;

namespace com.lordarex.xcc.exceptions
{
	public class XccException : java.lang.Exception
	{
		public XccException(string message, System.Exception cause) : base(message, cause)
		{
		}
	}

	// A misconfigured content source, e.g. a URI that is not an xcc:// URI with a host.
	public class XccConfigException : XccException
	{
		public XccConfigException(string message) : base(message, null)
		{
		}
	}

	// A request failed; getRequest() is the request that failed (an internal one for inserts and metadata).
	public class RequestException : XccException
	{
		private readonly Request request;

		public RequestException(string message, Request request, System.Exception cause) : base(message, cause)
		{
			this.request = request;
		}

		public Request getRequest()
		{
			return request;
		}
	}

	// The server could not be reached, or the connection broke during the exchange.
	public class ServerConnectionException : RequestException
	{
		public ServerConnectionException(string message, Request request, System.Exception cause) : base(message, request, cause)
		{
		}
	}

	// The server refused the credentials (HTTP 401).
	public class RequestPermissionException : RequestException
	{
		private readonly string user;

		public RequestPermissionException(string message, Request request, string user) : base(message, request, null)
		{
			this.user = user;
		}

		public string getUser()
		{
			return user;
		}
	}

	// The server answered the request with an error.
	public class RequestServerException : RequestException
	{
		public RequestServerException(string message, Request request, System.Exception cause) : base(message, request, cause)
		{
		}
	}

	// An insert failed; getContent() is the very Content object that was passed in.
	public class ContentInsertException : RequestServerException
	{
		private readonly Content content;

		public ContentInsertException(string message, Request request, Content content, System.Exception cause) : base(message, request, cause)
		{
			this.content = content;
		}

		public Content getContent()
		{
			return content;
		}
	}

	public class ContentInsertEntityException : ContentInsertException
	{
		private readonly string entityLocation;

		public ContentInsertEntityException(string message, Request request, Content content, string entityLocation, System.Exception cause)
			: base(message, request, content, cause)
		{
			this.entityLocation = entityLocation;
		}

		public string getEntityLocation()
		{
			return entityLocation;
		}
	}

	// A query or module failed on the server. getMessage() is the server's message alone.
	public class XQueryException : RequestServerException
	{
		private readonly string code, w3cCode, xqueryVersion, formatString;
		private readonly bool retryable;
		private readonly string[] data;
		private readonly XQueryStackFrame[] stack;

		public XQueryException(string message, Request request, string code, string w3cCode, string xqueryVersion,
			string formatString, bool retryable, string[] data, XQueryStackFrame[] stack)
			: base(message, request, null)
		{
			this.code = code;
			this.w3cCode = w3cCode;
			this.xqueryVersion = xqueryVersion;
			this.formatString = formatString;
			this.retryable = retryable;
			this.data = data;
			this.stack = stack ?? new XQueryStackFrame[0];
		}

		public string getCode() { return code; }
		public string getW3CCode() { return w3cCode; }
		public string getXQueryVersion() { return xqueryVersion; }
		public string getFormatString() { return formatString; }
		public bool isRetryable() { return retryable; }
		public string[] getData() { return data; }
		public XQueryStackFrame[] getStack() { return stack; }

		public override string toString()
		{
			StringBuilder sb = new StringBuilder(GetType().FullName).Append(": ");
			if (code != null)
				sb.Append(code).Append(": ");
			sb.Append(getMessage());
			foreach (XQueryStackFrame frame in stack)
				sb.Append("\n  ").Append(frame.toString());
			return sb.ToString();
		}
	}

	public class XQueryStackFrame
	{
		private readonly string uri, operation;
		private readonly int line;

		public XQueryStackFrame(string uri, int line, string operation)
		{
			this.uri = uri;
			this.line = line;
			this.operation = operation;
		}

		public string getUri() { return uri; }
		public int getLineNumber() { return line; }
		public string getOperation() { return operation; }

		public string toString()
		{
			return "in " + (string.IsNullOrEmpty(uri) ? "the query" : uri) + ", line " + line
				+ (string.IsNullOrEmpty(operation) ? "" : ": " + operation);
		}
	}

	// Reading a streaming result failed, e.g. the connection broke while items were still to come.
	public class StreamingResultException : XccException
	{
		public StreamingResultException(string message, System.Exception cause) : base(message, cause)
		{
		}
	}

	// A request used something this client does not support.
	public class UnimplementedFeatureException : XccException
	{
		public UnimplementedFeatureException(string message) : base(message, null)
		{
		}
	}
}
