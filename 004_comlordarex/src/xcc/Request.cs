using com.lordarex.xcc.types;

namespace com.lordarex.xcc
{
	// What a session submits: options and external variables, bound by name in the order they were set.
	public interface Request
	{
		RequestOptions getOptions();
		void setOptions(RequestOptions options);
		RequestOptions getEffectiveOptions();
		void setVariable(XdmVariable variable);
		XdmVariable[] getVariables();
		XdmVariable setNewVariable(XName name, XdmValue value);
		XdmVariable setNewVariable(string ns, string localname, ValueType type, object value);
		XdmVariable setNewVariable(string localname, ValueType type, object value);
		XdmVariable setNewStringVariable(string ns, string localname, string value);
		XdmVariable setNewStringVariable(string localname, string value);
		XdmVariable setNewIntegerVariable(string ns, string localname, long value);
		XdmVariable setNewIntegerVariable(string localname, long value);
		void clearVariable(XdmVariable variable);
		void clearVariables();
	}

	public interface AdhocQuery : Request
	{
		string getQuery();
		void setQuery(string query);
	}

	public interface ModuleInvoke : Request
	{
		string getModuleUri();
		void setModuleUri(string moduleUri);
	}

	// Runs a module on the server without returning its items.
	public interface ModuleSpawn : Request
	{
		string getModuleUri();
		void setModuleUri(string moduleUri);
	}

	// Options of a request or of a session's defaults. A value never set falls back to the default below,
	// and applyEffectiveValues takes over the values the others set, later ones winning.
	public class RequestOptions
	{
		private bool? cacheResult;
		private int? maxAutoRetry, autoRetryDelayMillis, resultBufferSize, timeoutMillis, requestTimeLimit;
		private string requestName;
		private java.util.Locale locale;
		private java.util.TimeZone timeZone;
		private java.math.BigInteger effectivePointInTime;

		// true: the whole result is read when the request is submitted; false: items are read as next() reaches them.
		public bool getCacheResult() { return cacheResult ?? true; }
		public void setCacheResult(bool value) { cacheResult = value; }
		// Kept for the caller; this client does not retry.
		public int getMaxAutoRetry() { return maxAutoRetry ?? 0; }
		public void setMaxAutoRetry(int value) { maxAutoRetry = value; }
		public int getAutoRetryDelayMillis() { return autoRetryDelayMillis ?? 0; }
		public void setAutoRetryDelayMillis(int value) { autoRetryDelayMillis = value; }
		// Buffer of the multipart reader; 0 means its default.
		public int getResultBufferSize() { return resultBufferSize ?? 0; }
		public void setResultBufferSize(int value) { resultBufferSize = value; }
		// Socket read/write timeout; 0 or less means none.
		public int getTimeoutMillis() { return timeoutMillis ?? 0; }
		public void setTimeoutMillis(int value) { timeoutMillis = value; }
		// Kept for the caller; -1 means the server's limit.
		public int getRequestTimeLimit() { return requestTimeLimit ?? -1; }
		public void setRequestTimeLimit(int value) { requestTimeLimit = value; }
		public string getRequestName() { return requestName; }
		public void setRequestName(string value) { requestName = value; }
		public java.util.Locale getLocale() { return locale; }
		public void setLocale(java.util.Locale value) { locale = value; }
		public java.util.TimeZone getTimeZone() { return timeZone; }
		public void setTimeZone(java.util.TimeZone value) { timeZone = value; }
		public java.math.BigInteger getEffectivePointInTime() { return effectivePointInTime; }
		public void setEffectivePointInTime(java.math.BigInteger value) { effectivePointInTime = value; }

		public void applyEffectiveValues(RequestOptions[] others)
		{
			foreach (RequestOptions o in others)
			{
				if (o == null)
					continue;
				cacheResult = o.cacheResult ?? cacheResult;
				maxAutoRetry = o.maxAutoRetry ?? maxAutoRetry;
				autoRetryDelayMillis = o.autoRetryDelayMillis ?? autoRetryDelayMillis;
				resultBufferSize = o.resultBufferSize ?? resultBufferSize;
				timeoutMillis = o.timeoutMillis ?? timeoutMillis;
				requestTimeLimit = o.requestTimeLimit ?? requestTimeLimit;
				requestName = o.requestName ?? requestName;
				locale = o.locale ?? locale;
				timeZone = o.timeZone ?? timeZone;
				effectivePointInTime = o.effectivePointInTime ?? effectivePointInTime;
			}
		}
	}
}
