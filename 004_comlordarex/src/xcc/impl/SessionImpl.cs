/*
 * Runs one client session against a server at a fixed host and port. It builds query and module
 * requests bound to itself, submits them as form POSTs and wraps each reply in a result sequence,
 * inserts documents with PUT /insert, and reads server metadata with POST /metadata. Every network
 * operation first calls open(), so after close() each of them throws IllegalStateException. With
 * auto-commit off, insertContent reads each document at once and keeps its bytes in pending until
 * commit() sends them in order or rollback() drops them. Result sequences that still read from the
 * wire are tracked so that close() can close them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.impl.handlers;

namespace com.lordarex.xcc.impl
{
	internal sealed class SessionImpl : Session
	{
		private readonly string host;
		private readonly int port;
		private readonly UserCredentials credentials;
		private readonly string contentbase;
		/// <summary>
		/// Kept non-null by the initialiser and by setDefaultRequestOptions, because
		/// getEffectiveRequestOptions and every send read it.
		/// </summary>
		private RequestOptions defaultOptions = new RequestOptions();
		private bool autoCommit = true, closed;
		private object userObject;
		// Inserts held while auto-commit is off, with the data read when they were inserted.
		private readonly List<KeyValuePair<Content, byte[]>> pending = new List<KeyValuePair<Content, byte[]>>();
		/// <summary>
		/// Only uncached result sequences are added here; close() closes each one and empties the
		/// list.
		/// </summary>
		private readonly List<ResultSequenceImpl> streaming = new List<ResultSequenceImpl>();

		internal SessionImpl(string host, int port, UserCredentials credentials, string contentbase)
		{
			this.host = host;
			this.port = port;
			this.credentials = credentials;
			this.contentbase = contentbase;
		}

		public UserCredentials getUserCredentials() { return credentials; }
		public string getContentBaseName() { return contentbase; }
		public bool isClosed() { return closed; }
		public object getUserObject() { return userObject; }
		public void setUserObject(object value) { userObject = value; }
		public RequestOptions getDefaultRequestOptions() { return defaultOptions; }
		/// <summary>
		/// A null argument resets the defaults to a fresh RequestOptions rather than storing null.
		/// </summary>
		public void setDefaultRequestOptions(RequestOptions value) { defaultOptions = value ?? new RequestOptions(); }

		public RequestOptions getEffectiveRequestOptions()
		{
			// Builds a new RequestOptions on each call and lets applyEffectiveValues fill it from
			// the session defaults.
			RequestOptions effective = new RequestOptions();
			effective.applyEffectiveValues(new RequestOptions[] { defaultOptions });
			return effective;
		}

		public bool getAutoCommit() { return autoCommit; }

		// Turning auto-commit on commits the inserts held so far.
		public void setAutoCommit(bool value)
		{
			// commit() runs while autoCommit is still false, because commit() throws when
			// auto-commit is on; if a send fails, autoCommit stays false and the unsent inserts
			// stay pending.
			if (value && !autoCommit)
				commit();
			autoCommit = value;
		}

		public void commit()
		{
			if (autoCommit)
				throw new java.lang.IllegalStateException("commit() needs auto-commit to be off");
			open();
			while (pending.Count > 0)
			{
				// Each document is removed only after its send returns, so when a send throws,
				// that document and all later ones are still pending for another commit() or a
				// rollback().
				send(pending[0].Key, pending[0].Value);
				pending.RemoveAt(0);
			}
		}

		public void rollback()
		{
			pending.Clear();
		}

		public void close()
		{
			// Closing a session that is already closed finds this list empty and only sets the
			// flag again.
			foreach (ResultSequenceImpl rs in streaming)
				rs.close();
			streaming.Clear();
			pending.Clear();
			closed = true;
		}

		public AdhocQuery newAdhocQuery(string query, RequestOptions options)
		{
			return new AdhocQueryImpl(this, query, options);
		}

		public ModuleInvoke newModuleInvoke(string moduleUri, RequestOptions options)
		{
			return new ModuleInvokeImpl(this, moduleUri, options);
		}

		public ModuleSpawn newModuleSpawn(string moduleUri, RequestOptions options)
		{
			return new ModuleSpawnImpl(this, moduleUri, options);
		}

		public ResultSequence submitRequest(Request request)
		{
			RequestImpl r = request as RequestImpl;
			// A request from another session, or of another Request class, is refused before
			// anything is sent.
			if (r == null || r.session != this)
				throw new java.lang.IllegalArgumentException("The request was not made by this session");
			open();
			RequestOptions options = r.getEffectiveOptions();
			HttpExchange exchange = new HttpExchange(host, port, credentials, r, "POST", r.path,
				"application/x-www-form-urlencoded", r.form(), options);
			// Only an IOException raised while building the result sequence becomes a
			// ServerConnectionException; failures in the HttpExchange constructor pass through
			// unchanged.
			try
			{
				ResultSequenceImpl rs = new ResultSequenceImpl(exchange, options.getCacheResult());
				if (!rs.isCached())
					streaming.Add(rs);
				return rs;
			}
			catch (java.io.IOException e)
			{
				throw new ServerConnectionException("Reading the result failed: " + e.getMessage(), r, e);
			}
		}

		// With auto-commit on each document is sent at once; otherwise it waits for commit().
		public void insertContent(Content[] contents)
		{
			if (contents == null)
				throw new java.lang.IllegalArgumentException("No contents to insert");
			open();
			foreach (Content content in contents)
			{
				// The content is read at insert time even when auto-commit is off, so pending
				// holds bytes, not open streams. With auto-commit on, documents sent before a
				// failing one stay sent.
				byte[] data = read(content);
				if (autoCommit)
					send(content, data);
				else
					pending.Add(new KeyValuePair<Content, byte[]>(content, data));
			}
		}

		private byte[] read(Content content)
		{
			try
			{
				byte[] data = StreamInput.readAll(content.openDataStream());
				// readAll has already closed the data stream; this closes the Content itself.
				content.close();
				return data;
			}
			catch (java.io.IOException e)
			{
				throw new ContentInsertException("Cannot read the content of " + content.getUri() + ": " + e.getMessage(),
					new RequestImpl(this, "/insert", null), content, e);
			}
		}

		// PUT /insert with the document's options in the query string and its bytes (as UTF-8 unless binary) as the body.
		private void send(Content content, byte[] data)
		{
			ContentCreateOptions o = content.getCreateOptions() ?? new ContentCreateOptions();
			DocumentFormat format = o.getFormat();
			// Text is re-encoded to UTF-8 when another encoding is named; for ISO-8859-1, the byte
			// E9 becomes the two bytes C3 A9. Binary data and UTF-8 data are sent unchanged.
			if (format != DocumentFormat.BINARY && o.getEncoding() != null && !o.getEncoding().Equals("UTF-8", StringComparison.OrdinalIgnoreCase))
				data = Encoding.Convert(Encoding.GetEncoding(o.getEncoding()), Encoding.UTF8, data);
			// Alternating names and values, later joined by RequestImpl.encode; collection and
			// permission repeat their name once per entry.
			List<string> fields = new List<string> { "uri", content.getUri() };
			if (format != DocumentFormat.NONE)
				fields.AddRange(new string[] { "format", format.ToString() });
			// A null content base is sent as an empty value, so the field is always present.
			fields.AddRange(new string[] { "contentbase", contentbase ?? "" });
			foreach (string c in o.getCollections() ?? new string[0])
				fields.AddRange(new string[] { "collection", c });
			foreach (ContentPermission p in o.getPermissions() ?? new ContentPermission[0])
				fields.AddRange(new string[] { "permission", p.toString() });
			// The invariant culture keeps the number's text the same whatever the machine's
			// locale.
			fields.AddRange(new string[] { "quality", o.getQuality().ToString(CultureInfo.InvariantCulture) });
			if (o.getLanguage() != null)
				fields.AddRange(new string[] { "language", o.getLanguage() });
			if (o.getNamespace() != null)
				fields.AddRange(new string[] { "namespace", o.getNamespace() });
			RequestImpl request = new RequestImpl(this, "/insert", null);
			try
			{
				// The exchange is closed at once. Only a RequestServerException is turned into a
				// ContentInsertException.
				new HttpExchange(host, port, credentials, request, "PUT", "/insert?" + RequestImpl.encode(fields),
					"application/octet-stream", data, getEffectiveRequestOptions()).close();
			}
			catch (RequestServerException e)
			{
				throw new ContentInsertException(e.getMessage(), request, content, e);
			}
		}

		public ContentbaseMetaData getContentbaseMetaData()
		{
			Dictionary<long, string> forests = new Dictionary<long, string>();
			// metadata() fills forests as a side effect, so it has to run before the dictionary is
			// handed over.
			return new ContentbaseMetaData(credentials.getUserName(), metadata(forests), forests);
		}

		public java.math.BigInteger getCurrentServerPointInTime()
		{
			string pit;
			if (!metadata(new Dictionary<long, string>()).TryGetValue("point-in-time", out pit))
				throw new RequestServerException("The server reported no point in time", new RequestImpl(this, "/metadata", null), null);
			// The value is parsed as a BigInteger, so it is not limited to the range of long.
			return new java.math.BigInteger(pit);
		}

		// The key=value lines of POST /metadata for this session's content base; the forest lines go to forests.
		private Dictionary<string, string> metadata(Dictionary<long, string> forests)
		{
			open();
			RequestImpl request = new RequestImpl(this, "/metadata", null);
			HttpExchange exchange = new HttpExchange(host, port, credentials, request, "POST", "/metadata",
				"application/x-www-form-urlencoded", request.form(), getEffectiveRequestOptions());
			Dictionary<string, string> values = new Dictionary<string, string>();
			try
			{
				// Splitting on both CR and LF and dropping empty entries reads CRLF and LF replies
				// alike. A repeated key keeps its last value.
				foreach (string line in exchange.readText().Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Splitting at the first '=' only, so a value may contain '=' itself; a line
					// with no '=' is skipped.
					string[] kv = line.Split('=', 2);
					if (kv.Length < 2)
						continue;
					if (kv[0] != "forest")
					{
						values[kv[0]] = kv[1];
						continue;
					}
					string[] idName = kv[1].Split(' ', 2);
					// A forest line holds an id, a space and a name. The id is parsed as ulong and
					// cast to long, so 18446744073709551615 is stored under -1. A line with no
					// name gets "".
					forests[(long)ulong.Parse(idName[0], CultureInfo.InvariantCulture)] = idName.Length > 1 ? idName[1] : "";
				}
			}
			catch (java.io.IOException e)
			{
				throw new ServerConnectionException("Reading the metadata failed: " + e.getMessage(), request, e);
			}
			return values;
		}

		private void open()
		{
			if (closed)
				throw new java.lang.IllegalStateException("The session is closed");
		}
	}
}
