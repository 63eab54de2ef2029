/*
 * Keeps a request's options and bound external variables and turns them into a URL-encoded form
 * body. form() first lets the request kind add its own fields through the addFields hook, then
 * adds the session's content base and four fields per variable. AdhocQueryImpl sends a query to
 * /eval, while invoke and spawn requests send a module URI to /invoke and /spawn through their
 * shared ModuleRequestImpl base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.impl.handlers;
using com.lordarex.xcc.types;

namespace com.lordarex.xcc.impl
{
	// A request of a session: its options, its variables, and the form fields it is sent with.
	// Requests of this class itself stand for the session's inserts and metadata queries.
	internal class RequestImpl : Request
	{
		internal readonly SessionImpl session;
		/// <summary>
		/// The server path the form is sent to, fixed by the request kind.
		/// </summary>
		internal readonly string path;
		private RequestOptions options;
		private readonly List<XdmVariable> variables = new List<XdmVariable>();

		internal RequestImpl(SessionImpl session, string path, RequestOptions options)
		{
			this.session = session;
			this.path = path;
			// A null options argument becomes default options, and setOptions does the same.
			this.options = options ?? new RequestOptions();
		}

		public RequestOptions getOptions() { return options; }
		public void setOptions(RequestOptions value) { options = value ?? new RequestOptions(); }

		// The session's defaults with this request's own options applied over them.
		public RequestOptions getEffectiveOptions()
		{
			// The result is built fresh on each call, so it reflects the session defaults as they
			// are at that moment.
			RequestOptions effective = new RequestOptions();
			effective.applyEffectiveValues(new RequestOptions[] { session.getDefaultRequestOptions(), options });
			return effective;
		}

		// Binds the variable, replacing one of the same name. A sequence cannot be sent as a variable's value.
		public void setVariable(XdmVariable variable)
		{
			// Checked before the lookup, so a rejected variable leaves the bound list unchanged.
			if (variable.getValue() is XdmSequence)
				throw new UnimplementedFeatureException("A sequence cannot be bound to external variable " + variable.getName().toString());
			// A replaced variable keeps its place: binding x, then y, then x again leaves the
			// order x, y, which is the order form() sends them in.
			int i = variables.FindIndex(v => v.getName().equals(variable.getName()));
			if (i < 0)
				variables.Add(variable);
			else
				variables[i] = variable;
		}

		public XdmVariable[] getVariables() { return variables.ToArray(); }

		public XdmVariable setNewVariable(XName name, XdmValue value)
		{
			XdmVariable variable = ValueFactory.newVariable(name, value);
			setVariable(variable);
			return variable;
		}

		public XdmVariable setNewVariable(string ns, string localname, types.ValueType type, object value)
		{
			// The value is first reduced to a lexical string, then ItemFactory builds the typed
			// value from that string.
			return setNewVariable(new XName(ns, localname), ItemFactory.newValue(type, lexical(type, value)));
		}

		public XdmVariable setNewVariable(string localname, types.ValueType type, object value)
		{
			return setNewVariable(null, localname, type, value);
		}

		public XdmVariable setNewStringVariable(string ns, string localname, string value)
		{
			return setNewVariable(ns, localname, types.ValueType.XS_STRING, value);
		}

		public XdmVariable setNewStringVariable(string localname, string value)
		{
			return setNewVariable(null, localname, types.ValueType.XS_STRING, value);
		}

		public XdmVariable setNewIntegerVariable(string ns, string localname, long value)
		{
			return setNewVariable(ns, localname, types.ValueType.XS_INTEGER, value);
		}

		public XdmVariable setNewIntegerVariable(string localname, long value)
		{
			return setNewVariable(null, localname, types.ValueType.XS_INTEGER, value);
		}

		public void clearVariable(XdmVariable variable)
		{
			// Removes by name, so any bound variable with that name goes, even if it is a
			// different object.
			variables.RemoveAll(v => v.getName().equals(variable.getName()));
		}

		public void clearVariables()
		{
			variables.Clear();
		}

		// The lexical form of a .NET value for that type.
		private static string lexical(types.ValueType type, object value)
		{
			if (value is XdmValue)
				return ((XdmValue)value).asString();
			if (value is XmlNode)
				return ((XmlNode)value).OuterXml;
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is byte[])
				return type == types.ValueType.XS_HEX_BINARY ? Convert.ToHexString((byte[])value) : Convert.ToBase64String((byte[])value);
			if (value is DateTime)
				return ((DateTime)value).ToString(type == types.ValueType.XS_DATE ? "yyyy-MM-dd" : type == types.ValueType.XS_TIME ? "HH:mm:ss.FFFFFFF" : "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture);
			// Invariant culture keeps 1.5 as "1.5" whatever the machine's locale; a null value
			// gives "".
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		// The form fields: those of the request kind, the content base, then each variable as
		// var-ns, var-name, var-type, var-value.
		internal byte[] form()
		{
			List<string> fields = new List<string>();
			addFields(fields);
			fields.Add("contentbase");
			// A session without a content base name sends an empty value rather than no field.
			fields.Add(session.getContentBaseName() ?? "");
			foreach (XdmVariable v in variables)
			{
				// The namespace, type and value follow the name, so each variable takes four
				// consecutive fields.
				fields.Add("var-ns"); fields.Add(v.getName().getNamespace() ?? "");
				fields.Add("var-name"); fields.Add(v.getName().getLocalname());
				fields.Add("var-type"); fields.Add(v.getValue().getValueType().toString());
				fields.Add("var-value"); fields.Add(v.getValue().asString());
			}
			return Encoding.UTF8.GetBytes(encode(fields));
		}

		/// <summary>
		/// The base adds no fields of its own.
		/// </summary>
		internal virtual void addFields(List<string> fields)
		{
		}

		// name=value&... with both escaped; fields holds names and values alternately.
		internal static string encode(List<string> fields)
		{
			StringBuilder sb = new StringBuilder();
			// Needs an even count, names and values alternating; ["query", "1 + 1"] gives
			// "query=1%20%2B%201".
			for (int i = 0; i < fields.Count; i += 2)
				sb.Append(i == 0 ? "" : "&").Append(Uri.EscapeDataString(fields[i])).Append('=').Append(Uri.EscapeDataString(fields[i + 1] ?? ""));
			return sb.ToString();
		}
	}

	internal sealed class AdhocQueryImpl : RequestImpl, AdhocQuery
	{
		private string query;

		internal AdhocQueryImpl(SessionImpl session, string query, RequestOptions options) : base(session, "/eval", options)
		{
			this.query = query;
		}

		public string getQuery() { return query; }
		public void setQuery(string value) { query = value; }

		internal override void addFields(List<string> fields)
		{
			fields.Add("query");
			// These fields come before the contentbase field that form() adds.
			fields.Add(query);
		}
	}

	/// <summary>
	/// Invoke and spawn differ only in path, so both send the module URI through this base.
	/// </summary>
	internal abstract class ModuleRequestImpl : RequestImpl
	{
		private string moduleUri;

		internal ModuleRequestImpl(SessionImpl session, string path, string moduleUri, RequestOptions options) : base(session, path, options)
		{
			this.moduleUri = moduleUri;
		}

		public string getModuleUri() { return moduleUri; }
		public void setModuleUri(string value) { moduleUri = value; }

		internal override void addFields(List<string> fields)
		{
			fields.Add("module");
			fields.Add(moduleUri);
		}
	}

	internal sealed class ModuleInvokeImpl : ModuleRequestImpl, ModuleInvoke
	{
		internal ModuleInvokeImpl(SessionImpl session, string moduleUri, RequestOptions options) : base(session, "/invoke", moduleUri, options)
		{
		}
	}

	internal sealed class ModuleSpawnImpl : ModuleRequestImpl, ModuleSpawn
	{
		internal ModuleSpawnImpl(SessionImpl session, string moduleUri, RequestOptions options) : base(session, "/spawn", moduleUri, options)
		{
		}
	}

	/// <summary>
	/// An immutable pairing of a name and a value.
	/// </summary>
	internal sealed class VariableImpl : XdmVariable
	{
		private readonly XName name;
		private readonly XdmValue value;

		public VariableImpl(XName name, XdmValue value)
		{
			this.name = name;
			this.value = value;
		}

		public XName getName() { return name; }
		public XdmValue getValue() { return value; }
	}
}
