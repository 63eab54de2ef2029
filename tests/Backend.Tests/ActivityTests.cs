// The workflow activities (001) as the host runs them: placed in a workflow, checked by the validator their
// attribute names, executed through the workflow stand-in against the server and SharePoint stand-ins.
using System;
using System.IO;
using System.Linq;
using System.Workflow.ComponentModel;
using Host;
using MarkLogicActivityLibrary;
using MarkLogicConnector;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// Shares the SharePoint collection with ConnectorTests so the two never run in parallel, since
	/// both set SHAREPOINT_ROOT and reset the MLConnector singleton.
	/// </summary>
	[Collection("SharePoint")]
	public class ActivityTests : IClassFixture<ServerFixture>, IDisposable
	{
		const string Web = "http://sp/flow";
		readonly ServerFixture server;
		readonly string root, docs;
		readonly string[] conn;

		public ActivityTests(ServerFixture server)
		{
			this.server = server;
			root = Directory.CreateTempSubdirectory().FullName;
			Environment.SetEnvironmentVariable("SHAREPOINT_ROOT", root);
			docs = Directory.CreateDirectory(Path.Combine(root, "sp", "flow", "Shared Documents")).FullName;
			// Connection options go after every other argument, and the port comes from the
			// fixture's server.
			conn = new[] { "--host", "127.0.0.1", "--port", server.Port.ToString(), "--user", "admin", "--password", "admin" };
			// MLConnector is a process-wide singleton: clear the connection earlier tests left in it.
			MLConnector.Instance.Host = MLConnector.Instance.User = MLConnector.Instance.Password = "";
			MLConnector.Instance.Port = 0;
		}

		public void Dispose()
		{
			Directory.Delete(root, true);
		}

		// As ActivityCommands.Run does it: in a workflow, no validation errors, executed through the stand-in.
		static Activity Run(params string[] args)
		{
			Activity activity = ActivityCommands.Build(args);
			// The activity needs its parent before Check runs. Outside a workflow the validator
			// reports nothing, as the Theory below shows, so checking an orphan activity would
			// pass it regardless.
			new CompositeActivity().Activities.Add(activity);
			Assert.Empty(ActivityCommands.Check(activity));
			new ActivityExecutionContext(activity).Execute();
			return activity;
		}

		// The same with the connection given explicitly.
		Activity RunConnected(string command, string itemUrl, params string[] more)
		{
			// For example, RunConnected("invoke", "greet.xqy", "greeting=Hello") passes invoke,
			// Web, greet.xqy and greeting=Hello, then the eight connection words.
			return Run(new[] { command, Web, itemUrl }.Concat(more).Concat(conn).ToArray());
		}

		// The document's content as the server now holds it ("" when it holds none).
		static string Stored(string name)
		{
			string response = null;
			Assert.True(MLConnector.Instance.SendXQuery("fn:doc('" + Web + "/Shared Documents/" + name + "')", ref response), response);
			return response;
		}

		string Put(string name, string content)
		{
			File.WriteAllText(Path.Combine(docs, name), content);
			return "Shared Documents/" + name;
		}

		[Fact]
		public void Copy_WithExplicitConnection_PutsDocumentOnServer()
		{
			RunConnected("copy", Put("explicit.xml", "<a>explicit</a>"));
			Assert.Contains("<a>explicit</a>", Stored("explicit.xml"));
		}

		[Fact]
		public void Copy_WithOnlyTheFeaturesConnection_PutsDocumentOnServer()
		{
			// Run gets no connection options, so the copy can reach the server only through the
			// feature properties that activate and the four set calls write.
			Assert.Equal(0, Program.Main(new[] { "activate", Web }));
			string[] set = { "connHost", "127.0.0.1", "connPort", server.Port.ToString(), "connUser", "admin", "connPassword", "admin" };
			for (int i = 0; i < set.Length; i += 2)
				Assert.Equal(0, Program.Main(new[] { "set", Web, set[i], set[i + 1] }));
			Run("copy", Web, Put("feature.txt", "plain text"));
			Assert.Equal("plain text", Stored("feature.txt"));
		}

		[Fact]
		public void Copy_OfStoredDocument_SendsMetadataOnly()
		{
			string item = Put("again.xml", "<a>first</a>");
			RunConnected("copy", item);
			// The file changes on disk, yet the server must keep the first content, because a
			// second copy of a stored document sends metadata only.
			Put("again.xml", "<a>second</a>");
			RunConnected("copy", item);
			Assert.Contains("<a>first</a>", Stored("again.xml"));
		}

		[Fact]
		public void Delete_RemovesDocument_ThenReportsPathNotFound()
		{
			string item = Put("gone.xml", "<a>gone</a>");
			RunConnected("copy", item);
			RunConnected("delete", item);
			Assert.Equal("", Stored("gone.xml"));
			Exception e = Assert.Throws<Exception>(() => RunConnected("delete", item));
			Assert.Contains("PATH_NOT_FOUND", e.Message);
		}

		[Fact]
		public void Invoke_ReturnsModuleResult_ForEncodedBindings()
		{
			server.WriteModule("greet.xqy",
				"declare namespace p = \"ns\";\ndeclare variable $greeting as xs:string external;\n"
				+ "declare variable $p:name as xs:string external;\nconcat($greeting, ', ', $p:name)\n");
			// The bindings are URL-encoded. ns%3Aname decodes to ns:name, which matches $p:name
			// through the declared prefix p = "ns", and World%20%26%20all decodes to "World &
			// all", giving "Hello, World & all".
			MarkLogicInvoke invoke = (MarkLogicInvoke)RunConnected("invoke", "greet.xqy", "greeting=Hello&ns%3Aname=World%20%26%20all");
			Assert.Equal("Hello, World & all", invoke.ModuleResponse);
		}

		[Fact]
		public void Execute_ReportsConnectorErrors()
		{
			Exception e = Assert.Throws<Exception>(() => RunConnected("invoke", "missing.xqy", ""));
			Assert.Contains("Cannot read module file", e.Message);
			// The constructor cleared the connector singleton and no feature was activated for
			// this web, so the copy has no connection settings at all.
			e = Assert.Throws<Exception>(() => Run("copy", Web, Put("none.xml", "<a/>")));
			Assert.Equal("Unable to configure connector--check site URL and port number", e.Message);
		}

		[Theory]
		[InlineData(typeof(MarkLogicCopy), 102)]
		[InlineData(typeof(MarkLogicDelete), 102)]
		[InlineData(typeof(MarkLogicInvoke), 103)]
		public void Validator_ReportsMissingUrlOrModule_InsideWorkflowOnly(Type type, int second)
		{
			Activity activity = (Activity)Activator.CreateInstance(type);
			Assert.Empty(ActivityCommands.Check(activity));
			new CompositeActivity().Activities.Add(activity);
			// Error 101 is the one that binding WebUrlProperty removes, the missing web URL. The
			// second error (102 for copy and delete, 103 for invoke) stays, because nothing sets
			// the item URL or module.
			Assert.Equal(new[] { 101, second }, ActivityCommands.Check(activity).Select(error => error.ErrorNumber));
			// Each tested type exposes a public static WebUrlProperty field, read here by
			// reflection, and binding it to the workflow's WebUrl counts as setting it.
			activity.SetBinding((DependencyProperty)type.GetField("WebUrlProperty").GetValue(null), new ActivityBind("Workflow", "WebUrl"));
			Assert.Equal(new[] { second }, ActivityCommands.Check(activity).Select(error => error.ErrorNumber));
		}
	}
}
