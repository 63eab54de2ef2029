// The connector (002) as SharePoint drives it: feature activation and item events over the SharePoint stand-in,
// MLSP on a web's libraries, and MLConnector against the server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MarkLogicConnector;
using Microsoft.SharePoint;
using Xunit;

namespace Backend.Tests
{
	/// <summary>Test classes that set the process-wide SHAREPOINT_ROOT run one after another.</summary>
	[CollectionDefinition("SharePoint")]
	public class SharePointCollection
	{
	}

	[Collection("SharePoint")]
	public class ConnectorTests : IClassFixture<ServerFixture>, IDisposable
	{
		readonly ServerFixture server;
		readonly string root;
		readonly MLItemEventReceiver receiver = new MLItemEventReceiver();

		public ConnectorTests(ServerFixture server)
		{
			this.server = server;
			root = Directory.CreateTempSubdirectory().FullName;
			Environment.SetEnvironmentVariable("SHAREPOINT_ROOT", root);
			// MLConnector is a process-wide singleton: clear the connection earlier tests left in it.
			MLConnector.Instance.Host = MLConnector.Instance.User = MLConnector.Instance.Password = "";
			MLConnector.Instance.Port = 0;
		}

		public void Dispose()
		{
			// MLLog's settings are static, so without clearing LogDir later tests would log into
			// this root after it is deleted.
			MLLog.LogDir = null;
			Directory.Delete(root, true);
		}

		// A web http://localhost/NAME with the library Docs; the feature activated as SharePoint does it, and
		// connected to the server through the feature's properties as the settings page sets them.
		string Web(string name, bool activate = true, bool connect = true)
		{
			Directory.CreateDirectory(Path.Combine(root, "localhost", name, "Docs"));
			string web = "http://localhost/" + name;
			if (activate)
			{
				// FeatureActivated writes the feature's default properties, which
				// FeatureActivated_WritesSevenDefaultProperties checks, and the connect step below
				// then overwrites five of them.
				using (SPSite site = new SPSite(web))
				using (SPWeb w = site.OpenWeb())
					new FeatureReceiver().FeatureActivated(new SPFeatureReceiverProperties(w.Features.Add("MarkLogic Connector")));
			}
			if (connect)
			{
				using (MLSP sp = new MLSP(web))
				{
					string[] set = { "connHost", "127.0.0.1", "connPort", server.Port.ToString(), "connUser", "admin",
						"connPassword", "admin", "connContentBase", "Documents" };
					// The array holds pairs of name and value, hence the step of two.
					for (int i = 0; i < set.Length; i += 2)
						sp.SetPropValue(set[i], set[i + 1]);
				}
			}
			return web;
		}

		// Writes a file of the web; returns its web-relative URL.
		string Put(string web, string item, string content)
		{
			string path = Path.Combine(root, "localhost", new Uri(web).AbsolutePath.Trim('/'), item);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, content);
			return item;
		}

		static SPItemEventProperties Event(string web, string before, string after)
		{
			return new SPItemEventProperties(web, before, after);
		}

		MLConnector Connect()
		{
			// Sets the singleton directly rather than through feature properties, with the same
			// server and content base that Web writes.
			MLConnector mlc = MLConnector.Instance;
			mlc.Host = "127.0.0.1";
			mlc.Port = server.Port;
			mlc.User = "admin";
			mlc.Password = "admin";
			mlc.ContentBase = "Documents";
			return mlc;
		}

		// The server's answer to a query ("" for the empty sequence).
		string Query(string xquery)
		{
			string response = null;
			// A failed query fails the test with the server's response as the message.
			Assert.True(Connect().SendXQuery(xquery, ref response), response);
			return response;
		}

		string Stored(string uri)
		{
			return Query("fn:doc('" + uri + "')");
		}

		static string Md5(string text)
		{
			// Lowercase hex of the MD5 of the UTF-8 bytes, the form that the stored mlsp:hash must
			// match.
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
		}

		[Fact]
		public void FeatureActivated_WritesSevenDefaultProperties()
		{
			string web = Web("activated", connect: false);
			using (MLSP sp = new MLSP(web))
			{
				Assert.True(sp.IsValid());
				// Five connection properties start empty, and with the log directory and the
				// threshold that makes the seven of the test's name.
				foreach (string name in new[] { "connHost", "connPort", "connUser", "connPassword", "connContentBase" })
					Assert.Equal("", sp.GetPropValue(name));
				Assert.Equal(sp.Feature.Definition.RootDirectory, sp.GetPropValue("logDirectory"));
				Assert.Equal("5", sp.GetPropValue("logThresholdPriority"));
			}
		}

		[Fact]
		public void ItemAdded_StoresDocumentAndMetadata_UpdatedAndCheckedInReplaceThem()
		{
			string web = Web("added");
			string item = Put(web, "Docs/a.xml", "<a>1</a>");
			// An add has no before URL. The document's server URI is the web URL plus the item
			// URL, and its MD5 goes into the document properties.
			receiver.ItemAdded(Event(web, "", item));
			Assert.Equal("<a>1</a>", Stored(web + "/" + item));
			Assert.Contains("<mlsp:hash>" + Md5("<a>1</a>") + "</mlsp:hash>", Query("xdmp:document-properties('" + web + "/" + item + "')"));

			Put(web, item, "<a>2</a>");
			// Update and check-in pass the same URL as before and after, and each must replace
			// both the content and the hash.
			receiver.ItemUpdated(Event(web, item, item));
			Assert.Equal("<a>2</a>", Stored(web + "/" + item));
			Assert.Contains(Md5("<a>2</a>"), Query("xdmp:document-properties('" + web + "/" + item + "')"));

			Put(web, item, "<a>3</a>");
			receiver.ItemCheckedIn(Event(web, item, item));
			Assert.Equal("<a>3</a>", Stored(web + "/" + item));
			Assert.Contains(Md5("<a>3</a>"), Query("xdmp:document-properties('" + web + "/" + item + "')"));
		}

		[Fact]
		public void ItemFileMoved_MovesDocument_ItemDeleted_RemovesIt()
		{
			string web = Web("moved");
			receiver.ItemAdded(Event(web, "", Put(web, "Docs/old.txt", "moving")));
			Directory.CreateDirectory(Path.Combine(root, "localhost", "moved", "Docs", "Sub"));
			// The file is moved on disk before the event is raised, so the after URL already names
			// a real file.
			File.Move(Path.Combine(root, "localhost", "moved", "Docs", "old.txt"), Path.Combine(root, "localhost", "moved", "Docs", "Sub", "new.txt"));
			receiver.ItemFileMoved(Event(web, "Docs/old.txt", "Docs/Sub/new.txt"));
			Assert.Equal("", Stored(web + "/Docs/old.txt"));
			Assert.Equal("moving", Stored(web + "/Docs/Sub/new.txt"));

			File.Delete(Path.Combine(root, "localhost", "moved", "Docs", "Sub", "new.txt"));
			// Deleting mirrors the add: the file goes first, and the event carries only a before
			// URL.
			receiver.ItemDeleted(Event(web, "Docs/Sub/new.txt", ""));
			Assert.Equal("", Stored(web + "/Docs/Sub/new.txt"));
		}

		[Fact]
		public void ItemAdded_WithoutAfterUrl_RefreshesDocumentsOfListedFolders()
		{
			string web = Web("refresh");
			Directory.CreateDirectory(Path.Combine(root, "localhost", "refresh", "Docs", "Sub"));
			// Docs/Sub is listed first, while it is still empty. The later add with no after URL
			// stores what that listed folder then holds, subfolders included (x.txt, Deep/y.txt),
			// and nothing from Docs itself (z.txt).
			receiver.ItemAdded(Event(web, "", "Docs/Sub"));
			Put(web, "Docs/Sub/x.txt", "x");
			Put(web, "Docs/Sub/Deep/y.txt", "y");
			Put(web, "Docs/z.txt", "z");
			receiver.ItemAdded(Event(web, "", ""));
			Assert.Equal("x", Stored(web + "/Docs/Sub/x.txt"));
			Assert.Equal("y", Stored(web + "/Docs/Sub/Deep/y.txt"));
			Assert.Equal("", Stored(web + "/Docs/z.txt"));
		}

		[Fact]
		public void ItemEvent_OnWebWithoutFeature_LogsInvalidSiteUrl_AndSendsNothing()
		{
			string web = Web("plain", activate: false, connect: false);
			string item = Put(web, "Docs/p.txt", "p");
			MLLog.LogDir = root;
			MLLog.PriorityThreshold = MLLog.Priority.LOG_NOTICE;
			receiver.ItemAdded(Event(web, "", item));
			Assert.Contains("Invalid siteUrl " + web, File.ReadAllText(Path.Combine(root, "MarkLogicConnector.log")));
			// Nothing was stored, so fn:doc gives the empty sequence, which Query returns as "".
			Assert.Equal("", Stored(web + "/" + item));
		}

		[Fact]
		public void MLSP_ResolvesPathsInsideVisibleLibrariesOnly()
		{
			string web = Web("paths", connect: false);
			Put(web, "Docs/Sub/a.txt", "a");
			Put(web, "_hidden/h.txt", "h");
			Put(web, "loose.txt", "l");
			using (MLSP sp = new MLSP(web))
			{
				bool isFolder;
				Assert.True(sp.IsValidFileOrFolder("Docs", out isFolder) && isFolder);
				Assert.True(sp.IsValidFileOrFolder("Docs/Sub", out isFolder) && isFolder);
				Assert.True(sp.IsValidFileOrFolder("Docs/Sub/a.txt", out isFolder) && !isFolder);
				Assert.Equal(web + "/Docs/Sub/a.txt", sp.GetURI("Docs/Sub/a.txt"));
				// Each of these fails: a folder starting with an underscore, a file outside any
				// library, a missing library, a missing file and the empty path. GetURI then gives
				// null.
				foreach (string outside in new[] { "_hidden/h.txt", "loose.txt", "Nowhere/a.txt", "Docs/Sub/none.txt", "" })
				{
					Assert.False(sp.IsValidFileOrFolder(outside, out isFolder), outside);
					Assert.Null(sp.GetURI(outside));
				}
			}
		}

		[Fact]
		public void MLSP_BuildsMetadataWithMd5_AndListsFolderFilesDepthFirst()
		{
			string web = Web("meta", connect: false);
			Put(web, "Docs/b.txt", "b");
			Put(web, "Docs/A/Deep/d.txt", "d");
			Put(web, "Docs/A/c.txt", "c");
			Put(web, "Docs/a.txt", "a");
			using (MLSP sp = new MLSP(web))
			{
				// The second argument is an extra XML fragment placed directly before
				// xqTimeLastModified. Type and uri lead, and the MD5 hash comes last.
				string metadata = sp.GetMetadata("Docs/a.txt", "<mlsp:mode>2</mlsp:mode>");
				Assert.StartsWith("<mlsp:type>doc</mlsp:type><mlsp:uri>" + web + "/Docs/a.txt</mlsp:uri>", metadata);
				Assert.Contains("<mlsp:fileName>a.txt</mlsp:fileName><mlsp:length>1</mlsp:length>", metadata);
				Assert.Contains("<mlsp:mode>2</mlsp:mode><mlsp:xqTimeLastModified>", metadata);
				Assert.EndsWith("<mlsp:hash>" + Md5("a") + "</mlsp:hash>", metadata);
				Assert.StartsWith("<mlsp:type>folder</mlsp:type>", sp.GetMetadata("Docs/A", ""));
				Assert.Null(sp.GetMetadata("Docs/none.txt", ""));
				// A folder's files come before its subfolders, a.txt before b.txt, and each
				// subfolder is listed whole before the next one. The order in which Put created
				// them (b, A/Deep/d, A/c, a) plays no part.
				Assert.Equal(new[] { "Docs/a.txt", "Docs/b.txt", "Docs/A/c.txt", "Docs/A/Deep/d.txt" }, sp.GetURIsFromFolder("Docs"));
			}
		}

		[Fact]
		public void MLConnector_TestURI_ReportsServerIdentityOrError()
		{
			MLConnector mlc = Connect();
			Assert.True(mlc.TestURI());
			// A successful check still fills LastErrorMsg, here with the server's identity line.
			Assert.StartsWith("ML-Version-Edition-Platform: 1.0-1-Stand-in-dotnet Server: XdbcServer Time: ", mlc.LastErrorMsg);
			mlc.Password = "wrong";
			Assert.False(mlc.TestURI());
			Assert.StartsWith("MLConnector.SendXQuery: ", mlc.LastErrorMsg);
			// A second server, built with port 0 and read back through Port once started, has a
			// password holding %, :, / and ?, characters with meaning in URLs. It must still
			// accept the connector's login.
			using (XdbcServer.Server other = new XdbcServer.Server(0, "admin", "a%b:c/d?", server.ModulesDir))
			{
				other.Start();
				mlc.Port = other.Port;
				mlc.Password = "a%b:c/d?";
				Assert.True(mlc.TestURI(), mlc.LastErrorMsg);
			}
		}

		[Fact]
		public void MLConnector_DocDownload_WritesStoredBytes()
		{
			MLConnector mlc = Connect();
			byte[] data = { 0, 1, 2, 0xC3, 0xFF };
			// Bytes sent with the binary type must come back unchanged through DocDownload's
			// stream.
			Assert.True(mlc.DocUpload("/download/data.bin", data, "binary"), mlc.LastErrorMsg);
			MemoryStream output = new MemoryStream();
			Assert.True(mlc.DocDownload("/download/data.bin", output), mlc.LastErrorMsg);
			Assert.Equal(data, output.ToArray());
			Assert.False(mlc.DocDownload("/download/none.bin", new MemoryStream()));
			Assert.Equal("MLConnector.DocDownload: Document not found", mlc.LastErrorMsg);
		}

		// ModuleInvoke's plain and ns:name bindings are tested through MarkLogicInvoke (ActivityTests).
		[Fact]
		public void MLConnector_DictToQueryString_RoundTripsThroughQueryStringToDict()
		{
			// Values with &, =, +, %, spaces and a non-ASCII letter, and a key with a colon, must
			// all survive encoding and decoding.
			Dictionary<string, string> bindings = new Dictionary<string, string> { { "plain", "a & b" }, { "ns:name", "x=y ü" }, { "sum", "1+1 is 100%" } };
			Assert.Equal(bindings, MLConnector.QueryStringToDict(MLConnector.DictToQueryString(bindings)));
		}

		[Fact]
		public void MLLog_KeepsToItsThreshold()
		{
			string log = Path.Combine(root, "MarkLogicConnector.log");
			// With no log directory, the first message is not written to this log. Each later
			// message is written only if its priority is at least as severe as the threshold set
			// at that moment.
			MLLog.LogDir = null;
			MLLog.Error("unset");
			MLLog.LogDir = root;
			MLLog.PriorityThreshold = MLLog.Priority.LOG_NOTICE;
			MLLog.Error("error at notice");
			MLLog.Debug("debug at notice");
			MLLog.PriorityThreshold = MLLog.Priority.LOG_DEBUG;
			MLLog.Debug("debug at debug");
			MLLog.PriorityThreshold = MLLog.Priority.LOG_CRIT;
			MLLog.Error("error at critical");
			string[] lines = File.ReadAllLines(log);
			// Error at notice and debug at debug pass, while debug under notice and error under
			// critical are dropped. That leaves two lines, each of the form date, time with
			// milliseconds, priority name, message.
			Assert.Equal(2, lines.Length);
			Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} LOG_ERR error at notice$", lines[0]);
			Assert.EndsWith("LOG_DEBUG debug at debug", lines[1]);
		}
	}
}
