/*
 * Keeps HTTP header names and values in one insertion-ordered map. The same map holds internal
 * entries whose keys start with the reserved "X-X-" prefix, for the request line, the response
 * line, the status code and the status message. parseResponseHeaders clears the map and reads the
 * status line with nextHeaderLine. setResponseValues splits and checks that line, and each
 * following "name: value" line is stored under a lower-cased name until a blank line.
 * toStringBuffer and writeHeaders write the start line and the non-prefixed headers back out with
 * CRLF line endings.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.io;
using java.lang;
using java.util;

namespace com.lordarex.http
{
	public class HttpHeaders : java.lang.Object
	{
		[Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
		private java.util.Map headers;

		/// <summary>
		/// Keys starting with this prefix are internal: iterator() skips them, so they never appear
		/// as header lines in toStringBuffer output.
		/// </summary>
		private const string PREFIX = "X-X-";

		private const string HTTP_RESPONSE_KEY = "X-X-HTTP-RESPONSE-LINE";

		private const string RESPONSE_CODE_KEY = "X-X-HTTP-RESPONSE-CODE";

		private const string RESPONSE_MSG_KEY = "X-X-HTTP-RESPONSE-MESSAGE";

		private const string HTTP_REQUEST_KEY = "X-X-HTTP-REQUEST-LINE";

		private const string REQUEST_METHOD_KEY = "X-X-HTTP-REQUEST-METHOD";

		private const string REQUEST_PATH_KEY = "X-X-HTTP-REQUEST-PATH";

		private const string REQUEST_VERSION_KEY = "X-X-HTTP-REQUEST-VERSION";

		[LineNumberTable(new byte[]
		{
			159,
			166,
			232,
			75
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HttpHeaders()
		{
			headers = new java.util.LinkedHashMap();
		}

		[LineNumberTable(new byte[]
		{
			79,
			108,
			108,
			140,
			127,
			28
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setRequestValues(string method, string path, string version)
		{
			setHeader(REQUEST_METHOD_KEY, method);
			setHeader(REQUEST_PATH_KEY, path);
			setHeader(REQUEST_VERSION_KEY, version);
			// The joined line puts single spaces between the parts, e.g. ("GET", "/a", "HTTP/1.1")
			// gives "GET /a HTTP/1.1"; any response entries already stored are kept, and
			// toStringBuffer prefers this request line over them.
			setHeader(HTTP_REQUEST_KEY, new java.lang.StringBuilder().append(method).append(" ").append(path).append(" ").append(version).toString());
		}

		[LineNumberTable(137)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getRequestLine()
		{
			return getHeader(HTTP_REQUEST_KEY);
		}

		[LineNumberTable(new byte[]
		{
			159,
			182,
			107
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void clear()
		{
			// Removes real headers and internal entries alike.
			headers.clear();
		}

		[LineNumberTable(new byte[]
		{
			2,
			110
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setHeader(string name, string value)
		{
			// Names are stored exactly as given and matched case-sensitively, so "Content-Type"
			// and "content-type" are separate entries; setting the same name again replaces the
			// value.
			headers.put(name, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(60)]
		public virtual string getHeader(string name)
		{
			return (string)headers.get(name);
		}

		[LineNumberTable(56)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getHeaderNormalized(string name)
		{
			// Only the lookup name is lower-cased, so this finds entries stored through
			// setHeaderNormalized or parsePlainHeaders, but not entries stored by setHeader under
			// a name with capitals.
			return getHeader(java.lang.String.instancehelper_toLowerCase(name));
		}

		[LineNumberTable(new byte[]
		{
			65,
			140,
			102,
			162
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual int getResponseCode()
		{
			string header = getHeader(RESPONSE_CODE_KEY);
			// -1 means no status line has been parsed; setResponseValues stores a code only after
			// it has parsed as an integer.
			if (header == null)
			{
				return -1;
			}
			return java.lang.Integer.parseInt(header);
		}

		[LineNumberTable(125)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getResponseMessage()
		{
			return getHeader(RESPONSE_MSG_KEY);
		}

		[LineNumberTable(new byte[]
		{
			103,
			140,
			102,
			194,
			127,
			5,
			97
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual int getContentLength()
		{
			string headerNormalized = getHeaderNormalized("content-length");
			if (headerNormalized == null)
			{
				// Returns -1 when the header is absent and also when its value is not a decimal
				// integer, e.g. "12abc".
				return -1;
			}
			try
			{
				return java.lang.Integer.parseInt(headerNormalized);
			}
			catch (NumberFormatException)
			{
			}
			return -1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			117,
			140,
			102,
			162,
			140
		})]
		public virtual string getContentType()
		{
			string headerNormalized = getHeaderNormalized("content-type");
			if (headerNormalized == null)
			{
				return null;
			}
			// Drops everything from the first semicolon onward, along with the whitespace around
			// it, e.g. "text/html ; charset=utf-8" gives "text/html".
			string[] parts = java.lang.String.instancehelper_split(headerNormalized, "\\s*;\\s*");
			return parts[0];
		}

		[LineNumberTable(179)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getContentTypeField(string fieldName)
		{
			// The lower-case name is looked up exactly through getHeader, so it matches only a
			// header stored lower-cased, as parsing does.
			return getHeaderSubValue("content-type", fieldName, ";");
		}

		[LineNumberTable(new byte[]
		{
			160,
			189,
			136,
			102,
			162,
			159,
			12,
			106,
			132,
			108,
			141,
			105,
			229,
			57,
			230,
			76
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getHeaderSubValue(string headerName, string subName, string delim)
		{
			string header = getHeader(headerName);
			if (header == null)
			{
				return null;
			}
			// delim is placed into a regular expression, so it is read as regex syntax. Example:
			// "text/html; charset=utf-8" with subName "charset" and delim ";" splits into
			// ["text/html", "charset=utf-8"].
			string[] parts = java.lang.String.instancehelper_split(header, new java.lang.StringBuilder().append("\\s*").append(delim).append("\\s*").toString());
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i];
				// The test is a case-sensitive prefix match, so the first part that begins with
				// subName is examined.
				if (java.lang.String.instancehelper_startsWith(part, subName))
				{
					string[] pair = java.lang.String.instancehelper_split(part, "\\s*=\\s*");
					// A part that does not split into exactly two pieces around "=" is skipped and
					// the search goes on; in the example, "charset=utf-8" yields "utf-8".
					if (pair.Length == 2)
					{
						return pair[1];
					}
				}
			}
			return null;
		}

		[LineNumberTable(new byte[]
		{
			160,
			213,
			138,
			102,
			194,
			127,
			5,
			97
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Integer getHeaderSubValueInt(string headerName, string subName, string delim)
		{
			string headerSubValue = getHeaderSubValue(headerName, subName, delim);
			if (headerSubValue == null)
			{
				return null;
			}
			try
			{
				// Integer.decode also accepts hex and octal forms, e.g. "0x1F" gives 31 and "010"
				// gives 8; a value that is not a number gives null rather than an exception.
				return Integer.decode(headerSubValue);
			}
			catch (NumberFormatException)
			{
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[LineNumberTable(new byte[]
		{
			160,
			129,
			230,
			69,
			255,
			5,
			71,
			229,
			58,
			97,
			159,
			6,
			140,
			167,
			135,
			103
		})]
		public virtual void parseResponseHeaders(InputStream @is)
		{
			// Clearing first keeps headers or request entries left from an earlier use of this
			// instance out of the result.
			clear();
			string line;
			try
			{
				line = nextHeaderLine(@is);
			}
			catch (IOException cause)
			{
				// Only a failure while reading the status line is rewrapped, with a prefixed
				// message and the cause's stack trace; errors from setResponseValues and
				// parsePlainHeaders propagate unchanged.
				IOException error = new IOException(new java.lang.StringBuilder().append("Error parsing HTTP headers: ").append(java.lang.Throwable.instancehelper_getMessage(cause)).toString());
				java.lang.Throwable.instancehelper_setStackTrace(error, java.lang.Throwable.instancehelper_getStackTrace(cause));
				throw error;
			}
			setResponseValues(line);
			parsePlainHeaders(@is);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(205)]
		public override string toString()
		{
			return toStringBuffer(null).ToString();
		}

		[LineNumberTable(new byte[]
		{
			16,
			150,
			124,
			140,
			112,
			162,
			104,
			130
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("()Ljava/util/Iterator<Ljava/lang/String;>;")]
		public virtual Iterator iterator()
		{
			// Builds a copy of the non-prefixed names in map order, so changes to the headers
			// after this call do not show in the returned iterator.
			LinkedHashSet linkedHashSet = new LinkedHashSet(headers.size());
			Iterator keys = headers.keySet().iterator();
			while (keys.hasNext())
			{
				string name = (string)keys.next();
				if (java.lang.String.instancehelper_startsWith(name, PREFIX))
				{
					continue;
				}
				linkedHashSet.add(name);
			}
			return linkedHashSet.iterator();
		}

		[LineNumberTable(new byte[]
		{
			160,
			71,
			119,
			134,
			109,
			136,
			114,
			140,
			126,
			104,
			130,
			136
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual java.lang.StringBuffer toStringBuffer(java.lang.StringBuffer userSb)
		{
			// When a buffer is supplied, the text is appended to it and that same buffer is
			// returned.
			java.lang.StringBuffer result = ((userSb == null) ? new java.lang.StringBuffer(1024) : userSb);
			string newline = "\r\n";
			result.append((getRequestLine() != null) ? getRequestLine() : getResponseLine());
			result.append(newline);
			Iterator names = iterator();
			while (names.hasNext())
			{
				string name = (string)names.next();
				result.append(name).append(": ").append(getHeader(name));
				result.append(newline);
			}
			// The extra CRLF ends the header block, e.g. "HTTP/1.1 200 OK\r\ncontent-length:
			// 5\r\n\r\n".
			result.append(newline);
			return result;
		}

		[LineNumberTable(new byte[]
		{
			160,
			163,
			168,
			135,
			103,
			191,
			21,
			104,
			162,
			104,
			165,
			105,
			130
		})]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string nextHeaderLine(java.io.InputStream @is)
		{
			// Reads one byte at a time, dropping every CR (13) and ending at LF (10), so both
			// "\r\n" and bare "\n" endings work. Each byte becomes a single char, so a multi-byte
			// character arrives as several chars.
			java.lang.StringBuilder stringBuilder = new java.lang.StringBuilder(64);
			while (true)
			{
				int ch = @is.read();
				if (ch == -1)
				{
					// End of stream before an LF is always an error, even when no bytes of the
					// line have been read yet.
					throw new IOException(new java.lang.StringBuilder().append("Premature EOF, partial header line read: '").append(stringBuilder.toString()).append("'").toString());
				}
				if (ch != 13)
				{
					if (ch != 10)
					{
						stringBuilder.append((char)ch);
						continue;
					}
					break;
				}
			}
			// An empty line comes back as null, and parsePlainHeaders uses that to find the end of
			// the header block.
			return (stringBuilder.length() > 0) ? stringBuilder.toString() : null;
		}

		[LineNumberTable(new byte[]
		{
			38,
			140,
			141,
			127,
			13,
			191,
			6,
			164,
			103,
			191,
			2,
			5,
			97,
			191,
			6,
			150,
			108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		public virtual void setResponseValues(string line)
		{
			// The raw line is stored before it is checked, so it stays in the map even when a
			// malformed-response exception follows.
			setHeader(HTTP_RESPONSE_KEY, line);
			// A limit of 3 keeps spaces inside the message, e.g. "HTTP/1.1 404 Not Found" gives
			// ["HTTP/1.1", "404", "Not Found"].
			string[] parts = java.lang.String.instancehelper_split(line, "\\s+", 3);
			if (parts.Length < 2 || (!java.lang.String.instancehelper_startsWith(parts[0], "HTTP/1.") && !java.lang.String.instancehelper_startsWith(parts[0], "XDBC/")))
			{
				throw new IOException(new java.lang.StringBuilder().append("Malformed Response: ").append(line).toString());
			}
			string code = parts[1];
			try
			{
				// Parsing serves only to check the code; the original string is what gets stored.
				java.lang.Integer.parseInt(code);
				setHeader(RESPONSE_CODE_KEY, code);
			}
			catch (NumberFormatException)
			{
				throw new IOException(new java.lang.StringBuilder().append("Malformed Response code: ").append(code).toString());
			}
			// A status line with no message, e.g. "HTTP/1.1 200", stores an empty message.
			string value = ((parts.Length <= 2) ? "" : parts[2]);
			setHeader(RESPONSE_MSG_KEY, value);
		}

		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[LineNumberTable(new byte[]
		{
			160,
			151,
			110,
			141,
			104,
			191,
			6,
			108,
			98
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void parsePlainHeaders(java.io.InputStream @is)
		{
			string line;
			while ((line = nextHeaderLine(@is)) != null)
			{
				// Splitting only at the first colon keeps colons inside values, e.g. "Host:
				// h:8080" gives ["Host", "h:8080"]; a line with no colon is rejected.
				string[] parts = java.lang.String.instancehelper_split(line, "\\s*:\\s*", 2);
				if (parts.Length != 2)
				{
					throw new IOException(new java.lang.StringBuilder().append("Malformed header line: ").append(line).toString());
				}
				// Names are lower-cased here, so a repeated header keeps only its last value.
				setHeaderNormalized(parts[0], parts[1]);
			}
		}

		[LineNumberTable(new byte[]
		{
			159,
			190,
			109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setHeaderNormalized(string name, string value)
		{
			setHeader(java.lang.String.instancehelper_toLowerCase(name), value);
		}

		[LineNumberTable(new byte[]
		{
			160,
			229,
			140,
			106,
			132,
			108,
			140,
			104,
			228,
			57,
			230,
			76
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string extractCsvSubValue(string value, string subName)
		{
			// Works like getHeaderSubValue on a given string, with commas as the fixed delimiter.
			// E.g. "max-age=60, no-cache" with subName "max-age" gives "60", and "no-cache" is
			// skipped because it has no "=".
			string[] parts = java.lang.String.instancehelper_split(value, "\\s*,\\s*");
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i];
				if (java.lang.String.instancehelper_startsWith(part, subName))
				{
					string[] pair = java.lang.String.instancehelper_split(part, "\\s*=\\s*");
					if (pair.Length == 2)
					{
						return pair[1];
					}
				}
			}
			return null;
		}

		[LineNumberTable(44)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual int size()
		{
			// Counts the internal prefixed entries too, so this can exceed the number of names
			// that iterator() yields.
			return headers.size();
		}

		[LineNumberTable(82)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("()Ljava/util/Iterator<Ljava/lang/String;>;")]
		public virtual Iterator iteratorAll()
		{
			// Unlike iterator(), this includes the internal prefixed keys, and the view does not
			// allow removal.
			return Collections.unmodifiableMap(headers).keySet().iterator();
		}

		[LineNumberTable(111)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getResponseLine()
		{
			return getHeader(HTTP_RESPONSE_KEY);
		}

		[LineNumberTable(141)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getRequestMethod()
		{
			return getHeader(REQUEST_METHOD_KEY);
		}

		[LineNumberTable(145)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getRequestPath()
		{
			return getHeader(REQUEST_PATH_KEY);
		}

		[LineNumberTable(149)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getRequestVersion()
		{
			return getHeader(REQUEST_VERSION_KEY);
		}

		[LineNumberTable(new byte[]
		{
			160,
			95,
			145,
			135
		})]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual int writeHeaders(OutputStream os)
		{
			// Returns the number of encoded UTF-8 bytes written, which can differ from the
			// string's character count.
			byte[] bytes = java.lang.String.instancehelper_getBytes(toString(), "UTF-8");
			os.write(bytes);
			return bytes.Length;
		}

		[LineNumberTable(new byte[]
		{
			160,
			247,
			136,
			102,
			194,
			127,
			5,
			97
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Integer extractCsvIntSubValue(string value, string subName)
		{
			string subValue = extractCsvSubValue(value, subName);
			if (subValue == null)
			{
				return null;
			}
			try
			{
				return Integer.decode(subValue);
			}
			catch (NumberFormatException)
			{
			}
			return null;
		}
	}
}
