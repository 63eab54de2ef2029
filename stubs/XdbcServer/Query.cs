// Stand-in for the database server's query evaluator: reads the XQuery prolog lines the project's
// queries use, binds the external variables and hands the body to XPath2 as an XPath 2.0 expression,
// with fn:doc over the stand-in's store and the xdmp: functions that report the stand-in's identity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Wmhelp.XPath2;

namespace XdbcServer
{
	/// <summary>A document read from the store. An XML document keeps its text, which is its node's serialisation;
	/// a binary document is an empty document node with the bytes in Binary.</summary>
	sealed class StoredDoc : XmlDocument
	{
		public string Uri, Text;
		public byte[] Binary;
	}

	static class Query
	{
		public const string Version = "1.0-1";
		const string FnNs = "http://www.w3.org/2003/11/xpath-functions";
		const string XdtNs = "http://www.w3.org/2003/11/xpath-datatypes";
		const string XdmpNs = "urn:xdbcserver:xdmp";

		/// <summary>
		/// Only the version declaration, namespace declarations and external variable declarations
		/// are read here; the loop stops at any other prolog declaration, such as a declared
		/// function or an imported module, which then reaches XPath2 as part of the body, while
		/// XQuery accepts them.
		/// </summary>
		static readonly Regex PrologItem = new Regex(
			@"\G(?:\s|\(:.*?:\))*(?:xquery\s+version\s+""[^""]*""(?:\s+encoding\s+""[^""]*"")?"
			+ @"|declare\s+namespace\s+([\w.-]+)\s*=\s*[""']([^""']*)[""']"
			+ @"|declare\s+variable\s+\$([\w.:-]+)(?:\s+as\s+[\w.:-]+[?*+]?)?\s+external)\s*;", RegexOptions.Singleline);

		static readonly string[] AtomicTypes = {
			"xs:string", "xs:boolean", "xs:integer", "xs:decimal", "xs:float", "xs:double", "xs:duration",
			"xs:dayTimeDuration", "xs:yearMonthDuration", "xdt:dayTimeDuration", "xdt:yearMonthDuration", "xs:dateTime",
			"xs:time", "xs:date", "xs:anyURI", "xs:QName", "xs:gDay", "xs:gMonth", "xs:gMonthDay", "xs:gYear", "xs:gYearMonth",
			"xs:hexBinary", "xs:base64Binary", "xs:untypedAtomic", "xdt:untypedAtomic" };

		// The functions are registered once in XPath2's global table; they find the request's server and
		// content base here, as each request is evaluated on its own thread.
		[ThreadStatic] static Server server;
		[ThreadStatic] static Database database;

		static Query()
		{
			FunctionTable.Inst.Add(FnNs, "doc", 1, XPath2ResultType.NodeSet, (c, p, a) => Doc(Arg(a[0])), true);
			FunctionTable.Inst.Add(XdmpNs, "version", 0, XPath2ResultType.String, (c, p, a) => Version, true);
			FunctionTable.Inst.Add(XdmpNs, "product-edition", 0, XPath2ResultType.String, (c, p, a) => "Stand-in", true);
			FunctionTable.Inst.Add(XdmpNs, "platform", 0, XPath2ResultType.String, (c, p, a) => "dotnet", true);
			FunctionTable.Inst.Add(XdmpNs, "server", 0, XPath2ResultType.Number, (c, p, a) => (Integer)server.Port, true);
			FunctionTable.Inst.Add(XdmpNs, "server-name", 1, XPath2ResultType.String,
				(c, p, a) => Arg(a[0]) == server.Port.ToString() ? "XdbcServer" : (object)Undefined.Value, true);
			FunctionTable.Inst.Add(XdmpNs, "document-properties", 1, XPath2ResultType.NodeSet, (c, p, a) => Properties(Arg(a[0])), true);
		}

		/// <summary>Evaluates a query or module text and answers its items as the multipart body.</summary>
		public static byte[] Run(Server s, Database db, string text, string module, List<Var> vars, string boundary)
		{
			server = s;
			database = db;
			XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
			ns.AddNamespace("xdmp", XdmpNs);
			List<string> declared = new List<string>();
			int pos = 0;
			Match m;
			while ((m = PrologItem.Match(text, pos)).Success)
			{
				if (m.Groups[1].Success) ns.AddNamespace(m.Groups[1].Value, m.Groups[2].Value);
				// The as clause of an external variable is matched but never checked, so a bound
				// value of another type is used as it is, where XQuery raises a type error.
				if (m.Groups[3].Success) declared.Add(m.Groups[3].Value);
				pos += m.Length;
			}
			int prologLines = text.Substring(0, pos).Split('\n').Length - 1;
			try
			{
				Dictionary<XmlQualifiedName, object> bound = new Dictionary<XmlQualifiedName, object>();
				foreach (Var v in vars)
					bound[new XmlQualifiedName(v.Name, v.Ns)] = Value(v, ns);
				foreach (string name in declared)
				{
					int colon = name.IndexOf(':');
					XmlQualifiedName qn = colon < 0 ? new XmlQualifiedName(name)
						: new XmlQualifiedName(name.Substring(colon + 1), ns.LookupNamespace(name.Substring(0, colon)) ?? "");
					if (!bound.ContainsKey(qn))
						throw new ServerError("XDMP-EXTVAR", "err:XPDY0002", "Undefined external variable: $" + name, name, module ?? "", 1);
				}
				object result = XPath2Expression.Compile(text.Substring(pos), ns).Evaluate(null, bound);
				MemoryStream ms = new MemoryStream();
				foreach (XPathItem item in XPath2NodeIterator.Create(result))
					Part(ms, boundary, item);
				return End(ms, boundary);
			}
			catch (ServerError)
			{
				throw;
			}
			catch (XPath2Exception e)
			{
				string message = e.Message.Split('\n')[0].Trim();
				Match at = Regex.Match(e.Message, @"at line (\d+)");
				string code = e.ErrorCode == "XPST0003" ? "XDMP-UNEXPECTED" : "XDMP-EVAL";
				throw new ServerError(code, string.IsNullOrEmpty(e.ErrorCode) ? null : "err:" + e.ErrorCode, message, null,
					module ?? "", at.Success ? prologLines + int.Parse(at.Groups[1].Value) : 1);
			}
			catch (Exception e)
			{
				throw new ServerError("XDMP-EVAL", null, e.Message, null, module ?? "", 1);
			}
		}

		/// <summary>Strings answered as xs:string items.</summary>
		public static byte[] Multipart(string boundary, List<string> items)
		{
			MemoryStream ms = new MemoryStream();
			foreach (string s in items)
				Write(ms, boundary, "xs:string", null, Encoding.UTF8.GetBytes(s));
			return End(ms, boundary);
		}

		static object Value(Var v, IXmlNamespaceResolver ns)
		{
			if (v.Type == "xs:string")
				return v.Value;
			if (v.Type == "element" || v.Type == "node")
			{
				XmlDocument x = new XmlDocument { PreserveWhitespace = true };
				x.LoadXml(v.Value);
				return v.Type == "element" ? x.DocumentElement.CreateNavigator() : x.CreateNavigator();
			}
			// XPath2 knows its constructor functions under xs: only.
			string type = v.Type.StartsWith("xdt:") ? "xs:" + v.Type.Substring(4) : v.Type;
			Dictionary<XmlQualifiedName, object> arg = new Dictionary<XmlQualifiedName, object>();
			arg[new XmlQualifiedName("v")] = v.Value;
			return XPath2Expression.Compile(type + "($v)", ns).Evaluate(null, arg);
		}

		static string Arg(object a)
		{
			XPath2NodeIterator it = a as XPath2NodeIterator;
			if (it != null)
				a = it.MoveNext() ? it.Current : null;
			XPathItem item = a as XPathItem;
			return item != null ? item.Value : a == null ? null : a.ToString();
		}

		static Doc Find(string uri)
		{
			Doc d = null;
			lock (database)
				if (uri != null) database.Docs.TryGetValue(uri, out d);
			return d;
		}

		/// <summary>fn:doc: an XML document node, the text node of a text document, or an empty document node marked binary.</summary>
		static object Doc(string uri)
		{
			Doc d = Find(uri);
			if (d == null)
				return Undefined.Value;
			StoredDoc x = new StoredDoc { Uri = uri, PreserveWhitespace = true };
			if (d.Format == "binary")
			{
				x.Binary = d.Data;
				return x.CreateNavigator();
			}
			string text = new StreamReader(new MemoryStream(d.Data), Encoding.UTF8, true).ReadToEnd();
			if (d.Format == "xml")
			{
				x.Load(new MemoryStream(d.Data));
				x.Text = Regex.Replace(text, @"^\s*<\?xml[^>]*\?>\s*", "");
				return x.CreateNavigator();
			}
			// A text document gives its text node with a made-up text element as parent, not the
			// document node that fn:doc returns in XQuery.
			x.AppendChild(x.CreateElement("text")).AppendChild(x.CreateTextNode(text));
			XPathNavigator n = x.CreateNavigator();
			n.MoveToFirstChild();
			n.MoveToFirstChild();
			return n;
		}

		/// <summary>xdmp:document-properties: the metadata request.xqy stored for the document, in a properties element.</summary>
		static object Properties(string uri)
		{
			Doc d = Find(uri);
			string properties = d == null ? null : d.Properties;
			if (properties == null)
				return Undefined.Value;
			StoredDoc x = new StoredDoc { Uri = uri, PreserveWhitespace = true };
			x.LoadXml("<properties xmlns:mlsp=\"" + ConnectorModule.MlspNs + "\">" + properties + "</properties>");
			return x.DocumentElement.CreateNavigator();
		}

		static void Part(MemoryStream ms, string boundary, XPathItem item)
		{
			if (!item.IsNode)
			{
				Write(ms, boundary, TypeName(item.XmlType), null, Encoding.UTF8.GetBytes(item.Value));
				return;
			}
			XPathNavigator nav = (XPathNavigator)item;
			XmlNode node = nav.UnderlyingObject as XmlNode;
			StoredDoc doc = node as StoredDoc ?? (node == null ? null : node.OwnerDocument as StoredDoc);
			string uri = doc == null ? null : doc.Uri;
			switch (nav.NodeType)
			{
				case XPathNodeType.Root:
					if (doc != null && doc.Binary != null)
						Write(ms, boundary, "binary", uri, doc.Binary);
					else if (doc != null && doc.Text != null)
						Write(ms, boundary, "node", uri, Encoding.UTF8.GetBytes(doc.Text));
					else
						Write(ms, boundary, "node", uri, Serialize(nav));
					break;
				case XPathNodeType.Element:
					Write(ms, boundary, "element", uri, Serialize(nav));
					break;
				case XPathNodeType.Text:
				case XPathNodeType.Whitespace:
				case XPathNodeType.SignificantWhitespace:
					Write(ms, boundary, "text", uri, Encoding.UTF8.GetBytes(nav.Value));
					break;
				default:
					Write(ms, boundary, "node", uri, Encoding.UTF8.GetBytes(nav.OuterXml));
					break;
			}
		}

		static string TypeName(XmlSchemaType type)
		{
			if (type == null)
				return "xs:string";
			if (type.TypeCode >= XmlTypeCode.Integer && type.TypeCode <= XmlTypeCode.PositiveInteger)
				return "xs:integer";
			string name = (type.QualifiedName.Namespace == XdtNs ? "xdt:" : "xs:") + type.QualifiedName.Name;
			return Array.IndexOf(AtomicTypes, name) >= 0 ? name : "xs:string";
		}

		static byte[] Serialize(XPathNavigator nav)
		{
			MemoryStream ms = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment, Encoding = new UTF8Encoding(false) };
			using (XmlWriter w = XmlWriter.Create(ms, settings))
				nav.WriteSubtree(w);
			return ms.ToArray();
		}

		static void Write(MemoryStream ms, string boundary, string type, string uri, byte[] content)
		{
			byte[] head = Encoding.UTF8.GetBytes("\n--" + boundary + "\nX-Type: " + type + "\n" + (uri != null ? "X-URI: " + uri + "\n" : "") + "\n");
			ms.Write(head, 0, head.Length);
			ms.Write(content, 0, content.Length);
		}

		static byte[] End(MemoryStream ms, string boundary)
		{
			byte[] end = Encoding.ASCII.GetBytes("\n--" + boundary + "--\n");
			ms.Write(end, 0, end.Length);
			return ms.ToArray();
		}
	}
}
