// Stand-in for the database server that com.lordarex.xcc talks to: one HTTP/1.1 request per connection
// on 127.0.0.1, Basic authentication, ad hoc queries, modules, spawn, content insertion and metadata,
// with the documents of each content base kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace XdbcServer
{
	/// <summary>A stored document with the options it was inserted with.</summary>
	sealed class Doc
	{
		public byte[] Data;
		public string Format, Properties;
		public List<string> Collections = new List<string>(), Permissions = new List<string>();
		public int Quality;
	}

	/// <summary>One content base: its documents, the items request.xqy was told about, and its point in time.</summary>
	sealed class Database
	{
		public readonly string Name;
		public readonly ulong Id;
		public long PointInTime;
		public readonly Dictionary<string, Doc> Docs = new Dictionary<string, Doc>();
		public readonly SortedDictionary<string, string[]> Items = new SortedDictionary<string, string[]>(StringComparer.Ordinal);

		public Database(string name)
		{
			Name = name;
			Id = StableId(name);
		}

		/// <summary>FNV-1a of the name, so a content base keeps its id across runs.</summary>
		public static ulong StableId(string name)
		{
			ulong h = 14695981039346656037UL;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) h = (h ^ b) * 1099511628211UL;
			return h >> 2;
		}
	}

	/// <summary>A variable sent with a request: namespace, local name, type name and lexical value.</summary>
	sealed class Var
	{
		public string Ns = "", Name, Type = "xs:string", Value = "";
	}

	/// <summary>An error answered as 500 with the error XML.</summary>
	sealed class ServerError : Exception
	{
		public readonly string Code, W3CName, Datum, Uri;
		public readonly int Line;

		public ServerError(string code, string w3cName, string message, string datum = null, string uri = null, int line = 0)
			: base(message)
		{
			Code = code; W3CName = w3cName; Datum = datum; Uri = uri; Line = line;
		}
	}

	public sealed class Server : IDisposable
	{
		readonly TcpListener listener;
		readonly string authorization, modulesDir;
		readonly Dictionary<string, Database> databases = new Dictionary<string, Database>();

		/// <summary>Binds 127.0.0.1:port at once (0 picks a free port), so Port is known before Start.</summary>
		public Server(int port, string user, string password, string modulesDir)
		{
			authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
			this.modulesDir = modulesDir;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			new Thread(AcceptLoop) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Stop();
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				new Thread(() => Handle(client)) { IsBackground = true }.Start();
			}
		}

		internal Database GetDatabase(string name)
		{
			if (string.IsNullOrEmpty(name)) name = "Documents";
			lock (databases)
			{
				Database db;
				if (!databases.TryGetValue(name, out db)) databases[name] = db = new Database(name);
				return db;
			}
		}

		/// <summary>
		/// Each connection carries one request and is closed after the answer, where an HTTP/1.1
		/// server keeps a connection open for further requests unless a side asks to close it.
		/// </summary>
		void Handle(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string[] head = ReadHead(stream).Split('\n');
					string[] requestLine = head[0].Trim().Split(' ');
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					for (int i = 1; i < head.Length; i++)
					{
						int colon = head[i].IndexOf(':');
						if (colon > 0) headers[head[i].Substring(0, colon).Trim()] = head[i].Substring(colon + 1).Trim();
					}
					string length;
					// The body length comes only from Content-Length; a chunked request body,
					// which HTTP/1.1 servers must accept, is read as empty here.
					byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
					for (int read = 0, n; read < body.Length; read += n)
						if ((n = stream.Read(body, read, body.Length - read)) <= 0) throw new IOException("Premature end of request body");
					Respond(stream, requestLine[0], requestLine[1], headers, body);
				}
				catch (Exception)
				{
					// The client went away or sent something unreadable: nothing to answer.
				}
			}
		}

		static string ReadHead(Stream stream)
		{
			MemoryStream head = new MemoryStream();
			int c;
			while ((c = stream.ReadByte()) != -1)
			{
				if (c == '\r') continue;
				if (c == '\n' && head.Length > 0 && head.GetBuffer()[head.Length - 1] == '\n') break;
				head.WriteByte((byte)c);
			}
			return Encoding.UTF8.GetString(head.ToArray()).TrimEnd('\n');
		}

		void Respond(Stream stream, string method, string target, Dictionary<string, string> headers, byte[] body)
		{
			string auth;
			// The header must equal the expected string exactly, so a differently cased Basic
			// scheme or extra spaces are refused, though HTTP treats the scheme name
			// case-insensitively.
			if (!headers.TryGetValue("Authorization", out auth) || auth != authorization)
			{
				Write(stream, 401, "Unauthorized", null, new byte[0], "WWW-Authenticate: Basic realm=\"XdbcServer\"\r\n");
				return;
			}
			int q = target.IndexOf('?');
			string path = q < 0 ? target : target.Substring(0, q);
			List<KeyValuePair<string, string>> form = ParseForm(method == "PUT" ? (q < 0 ? "" : target.Substring(q + 1)) : Encoding.UTF8.GetString(body));
			try
			{
				if (method == "POST" && (path == "/eval" || path == "/invoke" || path == "/spawn"))
				{
					string boundary = "XDBC" + Guid.NewGuid().ToString("N");
					Database db = GetDatabase(Get(form, "contentbase"));
					List<Var> vars = ParseVars(form);
					byte[] result = path == "/eval"
						? Query.Run(this, db, Get(form, "query") ?? "", null, vars, boundary)
						: Invoke(db, Get(form, "module") ?? "", vars, boundary);
					if (path == "/spawn") result = Encoding.ASCII.GetBytes("\n--" + boundary + "--\n");
					Write(stream, 200, "OK", "multipart/mixed; boundary=" + boundary, result);
				}
				else if (method == "POST" && path == "/metadata")
				{
					Database db = GetDatabase(Get(form, "contentbase"));
					string text;
					lock (db)
						text = "server-version=" + Query.Version + "\ncontentbase-name=" + db.Name + "\ncontentbase-id=" + db.Id
							+ "\npoint-in-time=" + db.PointInTime + "\nforest=" + (db.Id + 1) + " " + db.Name + "-1\n";
					Write(stream, 200, "OK", "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
				}
				else if (method == "PUT" && path == "/insert")
				{
					Insert(form, body);
					Write(stream, 200, "OK", null, new byte[0]);
				}
				else
					Write(stream, 404, "Not Found", null, new byte[0]);
			}
			catch (ServerError e)
			{
				Write(stream, 500, "Internal Server Error", "application/xml", ErrorXml(e));
			}
			catch (Exception e)
			{
				Write(stream, 500, "Internal Server Error", "application/xml", ErrorXml(new ServerError("XDMP-UNEXPECTED", null, e.Message)));
			}
		}

		byte[] Invoke(Database db, string module, List<Var> vars, string boundary)
		{
			string name = module.TrimStart('/');
			if (name == "request.xqy")
				return Query.Multipart(boundary, ConnectorModule.Answer(db, vars));
			string file = Path.Combine(modulesDir, name);
			if (!File.Exists(file))
				throw new ServerError("XDMP-MODNOTFOUND", null, "File open error", module, module);
			return Query.Run(this, db, File.ReadAllText(file), module, vars, boundary);
		}

		void Insert(List<KeyValuePair<string, string>> form, byte[] body)
		{
			string uri = Get(form, "uri");
			Doc doc = new Doc { Data = body, Format = Get(form, "format") };
			if (doc.Format != "xml" && doc.Format != "text" && doc.Format != "binary") doc.Format = FormatOf(uri);
			int.TryParse(Get(form, "quality"), out doc.Quality);
			foreach (KeyValuePair<string, string> kv in form)
			{
				if (kv.Key == "collection") doc.Collections.Add(kv.Value);
				if (kv.Key == "permission") doc.Permissions.Add(kv.Value);
			}
			if (doc.Format == "xml")
			{
				try { new XmlDocument().Load(new MemoryStream(body)); }
				catch (XmlException e) { throw new ServerError("XDMP-DOCXMLPARSE", null, "Error parsing XML: " + e.Message, uri); }
			}
			Database db = GetDatabase(Get(form, "contentbase"));
			lock (db)
			{
				Doc old;
				if (db.Docs.TryGetValue(uri, out old)) doc.Properties = old.Properties;
				db.Docs[uri] = doc;
				db.PointInTime++;
			}
		}

		/// <summary>The format a document's name suggests: xml, text, or binary for anything else.</summary>
		internal static string FormatOf(string name)
		{
			string ext = Path.GetExtension(name ?? "").ToLowerInvariant();
			if (Array.IndexOf(new[] { ".xml", ".xhtml", ".xsd", ".xsl", ".xslt", ".svg", ".rss", ".atom", ".wsdl" }, ext) >= 0) return "xml";
			if (Array.IndexOf(new[] { ".txt", ".text", ".csv", ".htm", ".html", ".css", ".js", ".json", ".xqy", ".xq", ".md", ".log", ".ini", ".cs", ".sql" }, ext) >= 0) return "text";
			return "binary";
		}

		static List<KeyValuePair<string, string>> ParseForm(string text)
		{
			List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				form.Add(new KeyValuePair<string, string>(Decode(eq < 0 ? pair : pair.Substring(0, eq)), eq < 0 ? "" : Decode(pair.Substring(eq + 1))));
			}
			return form;
		}

		static string Decode(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		static string Get(List<KeyValuePair<string, string>> form, string key)
		{
			foreach (KeyValuePair<string, string> kv in form)
				if (kv.Key == key) return kv.Value;
			return null;
		}

		/// <summary>Variables come as var-ns, var-name, var-type, var-value, in that order, one group per variable.</summary>
		static List<Var> ParseVars(List<KeyValuePair<string, string>> form)
		{
			List<Var> vars = new List<Var>();
			foreach (KeyValuePair<string, string> kv in form)
			{
				Var last = vars.Count > 0 ? vars[vars.Count - 1] : null;
				if (kv.Key == "var-ns" || (kv.Key == "var-name" && (last == null || last.Name != null)))
					vars.Add(last = new Var());
				if (kv.Key == "var-ns") last.Ns = kv.Value;
				else if (kv.Key == "var-name") last.Name = kv.Value;
				else if (kv.Key == "var-type" && last != null) last.Type = kv.Value;
				else if (kv.Key == "var-value" && last != null) last.Value = kv.Value;
			}
			return vars;
		}

		static byte[] ErrorXml(ServerError e)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				w.WriteStartElement("error");
				w.WriteElementString("code", e.Code);
				w.WriteElementString("name", e.W3CName ?? "");
				w.WriteElementString("xquery-version", "1.0");
				w.WriteElementString("message", e.Message);
				w.WriteElementString("format-string", e.Code + ": " + (e.W3CName != null ? "(" + e.W3CName + ") " : "") + e.Message);
				w.WriteElementString("retryable", "false");
				w.WriteStartElement("data");
				if (e.Datum != null) w.WriteElementString("datum", e.Datum);
				w.WriteEndElement();
				w.WriteStartElement("stack");
				if (e.Uri != null)
				{
					w.WriteStartElement("frame");
					w.WriteElementString("uri", e.Uri);
					w.WriteElementString("line", e.Line.ToString());
					w.WriteElementString("operation", "");
					w.WriteEndElement();
				}
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return Encoding.UTF8.GetBytes(sb.ToString());
		}

		static void Write(Stream stream, int code, string reason, string contentType, byte[] body, string extra = "")
		{
			string head = "HTTP/1.1 " + code + " " + reason + "\r\n" + (contentType != null ? "Content-Type: " + contentType + "\r\n" : "")
				+ extra + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			stream.Write(h, 0, h.Length);
			stream.Write(body, 0, body.Length);
			stream.Flush();
		}
	}
}
