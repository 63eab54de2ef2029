using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using QuadeLio;
using QuadeLio.Examples;
using QuadeLio.Exceptions;
using QuadeLio.Types;
using Xunit;
using ValueType = QuadeLio.Types.ValueType;

namespace Backend.Tests
{
	/// <summary>The jobs of 003 through the QuadeLio API against the server stand-in.</summary>
	[Collection("Server")]
	public class QuadeLioTests
	{
		private readonly ServerFixture server;

		public QuadeLioTests(ServerFixture server)
		{
			this.server = server;
		}

		private Session NewSession(string contentBase)
		{
			return ContentSourceFactory.NewContentSource(server.ContentSourceUri(contentBase)).NewSession();
		}

		private static ResultSequence Eval(Session s, string query)
		{
			return s.SubmitRequest(s.NewAdhocQuery(query));
		}

		private static void Insert(Session s, string uri, string data, ContentCreateOptions options)
		{
			s.InsertContent(ContentFactory.NewContent(uri, Encoding.UTF8.GetBytes(data), options));
		}

		[Fact]
		public void SimpleQueryRunnerPrintsTheResultOfAQueryFile()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "xquery version \"1.0-ml\";\ndeclare namespace x = \"urn:x\";\n(string-join((\"a\", \"b\"), \"-\"), 6 * 7, xdmp:version())\n");
			TextWriter old = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				SimpleQueryRunner.Main(new[] { server.ContentSourceUri("Documents").ToString(), file });
				SimpleQueryRunner.Main(new string[0]);
			}
			finally
			{
				Console.SetOut(old);
				File.Delete(file);
			}
			// Console.Out is process-wide, so the output is looked for rather than compared whole.
			string nl = Environment.NewLine;
			Assert.Contains("a-b\n42\n1.0-1" + nl, output.ToString());
			Assert.Contains("usage: serverURL queryfile" + nl, output.ToString());
		}

		[Fact]
		public void AdhocQueryBindsStringIntegerAndTypedVariables()
		{
			Session s = NewSession("");
			AdhocQuery q = s.NewAdhocQuery(
				"declare namespace v = \"urn:v\";\n"
				+ "declare variable $s as xs:string external;\n"
				+ "declare variable $v:n as xs:integer external;\n"
				+ "declare variable $d as xs:date external;\n"
				+ "declare variable $e external;\n"
				+ "concat($s, \"-\", $v:n + 1), $d + xs:dayTimeDuration(\"P1D\"), $e/b/string()");
			q.SetNewStringVariable("s", "x");
			q.SetNewIntegerVariable("urn:v", "n", 41);
			q.SetNewVariable("d", ValueType.XS_DATE, "2020-01-31");
			q.SetNewVariable("e", ValueType.ELEMENT, "<a><b>t</b></a>");
			Assert.Equal(new[] { "x-42", "2020-02-01", "t" }, s.SubmitRequest(q).AsStrings());

			// Without its variables the query's external $s is unbound: the server rejects it.
			q.ClearVariables();
			Assert.Contains("$s", Assert.Throws<XQueryException>(() => s.SubmitRequest(q)).Message);
			s.Close();
		}

		[Fact]
		public void ModulesAreInvokedWithVariablesAndSpawned()
		{
			server.WriteModule("double.xqy", "declare variable $x as xs:integer external;\n$x * 2, \"done\"");
			Session s = NewSession("");
			ModuleInvoke invoke = s.NewModuleInvoke("/double.xqy");
			invoke.SetNewIntegerVariable("x", 21);
			Assert.Equal(new[] { "42", "done" }, s.SubmitRequest(invoke).AsStrings());

			ModuleSpawn spawn = s.NewModuleSpawn("/double.xqy");
			spawn.SetNewIntegerVariable("x", 1);
			Assert.True(s.SubmitRequest(spawn).Empty);
			s.Close();
		}

		[Fact]
		public void XmlTextAndBinaryContentIsInsertedAndReadBack()
		{
			Session s = NewSession("QInsert");
			ContentCreateOptions xml = ContentCreateOptions.NewXmlInstance();
			xml.Collections = new[] { "c1", "c2" };
			xml.Permissions = new[] { ContentPermission.NewReadPermission("reader"), ContentPermission.NewUpdatePermission("writer") };
			xml.Quality = 3;
			byte[] bin = { 0, 1, 2, 255 };
			s.InsertContent(new[] {
				ContentFactory.NewContent("/q/a.xml", Encoding.UTF8.GetBytes("<a><b>x</b></a>"), xml),
				ContentFactory.NewContent("/q/t.txt", Encoding.UTF8.GetBytes("hello"), ContentCreateOptions.NewTextInstance()),
				ContentFactory.NewContent("/q/b.bin", bin, ContentCreateOptions.NewBinaryInstance()) });

			XdmItem[] items = Eval(s, "doc(\"/q/a.xml\")/a, doc(\"/q/t.txt\"), doc(\"/q/b.bin\")").ToArray();
			XmlElement a = ((XdmElement)items[0]).AsXmlElement();
			Assert.Equal("a", a.Name);
			Assert.Equal("x", a["b"].InnerText);
			Assert.Equal("hello", ((XdmText)items[1]).AsXmlText().Value);
			Assert.Equal(bin, ((XdmBinary)items[2]).AsBinaryData());

			// Malformed XML is refused, and the exception carries the very content passed in.
			Content bad = ContentFactory.NewContent("/q/bad.xml", Encoding.UTF8.GetBytes("<a>"), ContentCreateOptions.NewXmlInstance());
			ContentInsertException e = Assert.Throws<ContentInsertException>(() => s.InsertContent(bad));
			Assert.Same(bad, e.Content);
			Assert.Equal("/q/bad.xml", e.ContentUri);
			s.Close();
		}

		[Fact]
		public void InsertsWaitForCommitWhenAutoCommitIsOff()
		{
			Session s = NewSession("QTx");
			Assert.Throws<java.lang.IllegalStateException>(() => s.Commit());
			s.AutoCommit = false;
			Insert(s, "/r.txt", "r", ContentCreateOptions.NewTextInstance());
			s.Rollback();
			Insert(s, "/c.txt", "c", ContentCreateOptions.NewTextInstance());
			Assert.True(Eval(s, "doc(\"/c.txt\")").Empty);
			s.Commit();
			Assert.Equal("c", Eval(s, "doc(\"/c.txt\")").AsString());
			Assert.True(Eval(s, "doc(\"/r.txt\")").Empty);
			s.Close();
		}

		[Fact]
		public void TypedItemsGiveTheirDotNetValues()
		{
			Session s = NewSession("");
			XdmItem[] items = Eval(s, "12345678901, 1.5, xs:double(\"2.5e0\"), true(), xs:date(\"2020-01-02\"), "
				+ "xs:dayTimeDuration(\"P1DT2H\"), xs:hexBinary(\"CAFE\"), xs:float(\"1.0E-7\")").ToArray();
			XSInteger i = (XSInteger)items[0];
			Assert.Equal(12345678901L, i.AsLong());
			Assert.Equal(12345678901m, i.AsDecimal());
			Assert.Equal(2.5, ((XSDouble)items[2]).AsDouble());
			Assert.True(((XSBoolean)items[3]).AsBoolean());
			Assert.Equal(new DateTime(2020, 1, 2), ((XSDate)items[4]).AsDate());
			XdmDuration d = ((XSDuration)items[5]).AsDuration();
			Assert.Equal(1, d.Days);
			Assert.Equal(2, d.Hours);
			Assert.Equal(new Duration("P1DT2H"), d);
			Assert.NotEqual(new Duration("P1DT3H"), d);
			Assert.Equal(new byte[] { 0xCA, 0xFE }, ((XSHexBinary)items[6]).AsBinaryData());
			Assert.Same(ValueType.XS_INTEGER, items[0].ItemType);

			// Lexical forms read and write the same under a culture with a decimal comma.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.Equal(1.5m, ((XSDecimal)items[1]).AsDecimal());
				Assert.Equal(0.0000001m, ((XSFloat)items[7]).AsDecimal());
				Assert.Equal(1.5m, new Duration(false, 0, 0, 0, 0, 0, 1.5m).Seconds);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}

			// Text and bytes of any item: AsReader, WriteTo a writer and WriteTo a stream.
			Assert.Equal("12345678901", items[0].AsReader().ReadToEnd());
			StringWriter w = new StringWriter();
			items[1].WriteTo(w);
			Assert.Equal("1.5", w.ToString());
			MemoryStream ms = new MemoryStream();
			items[6].WriteTo(ms);
			Assert.Equal("CAFE", Encoding.UTF8.GetString(ms.ToArray()));
			s.Close();
		}

		[Fact]
		public void CachedAndStreamingSequencesDifferInWhatTheyAllow()
		{
			Session s = NewSession("QStream");
			Insert(s, "/s/a.xml", "<a>first</a>", ContentCreateOptions.NewXmlInstance());
			const string query = "doc(\"/s/a.xml\")/a, doc(\"/s/a.xml\")/a/text(), 3";

			ResultSequence cached = Eval(s, query);
			Assert.Equal(3, cached.Size());
			Assert.Equal("<a>first</a>", cached.Next().Item.AsString());
			Assert.Equal("first", cached.Next().Item.AsString());
			Assert.Equal("3", cached.Next().Item.AsString());
			Assert.False(cached.HasNext());
			Assert.Null(cached.Next());
			cached.Reset();
			Assert.Equal(0, cached.Next().Index);
			Assert.Same(cached, cached.ToCached());
			Assert.Same(cached, cached.GetChannel(ResultChannelName.Name.Primary));
			Assert.True(cached.GetChannel(ResultChannelName.Name.Warnings).Empty);

			RequestOptions options = new RequestOptions();
			options.CacheResult = false;
			ResultSequence streaming = s.SubmitRequest(s.NewAdhocQuery(query, options));
			Assert.Equal(-1, streaming.Size());
			XdmItem first = streaming.Next().Item;
			Assert.False(first.Cached);
			TextReader reader = first.AsReader();
			Assert.Equal('<', reader.Peek());
			Assert.Equal("<a>first</a>", reader.ReadLine());
			Assert.Equal("", reader.ReadToEnd());
			// A streamed node reads once, and not at all once the sequence has moved past it.
			Assert.Throws<InvalidOperationException>(() => first.AsString());
			ResultItem second = streaming.Next();
			Assert.Throws<InvalidOperationException>(() => streaming.Reset());
			ResultSequence rest = streaming.ToCached();
			Assert.False(second.Fetchable);
			Assert.Throws<InvalidOperationException>(() => second.Item.AsString());
			Assert.True(streaming.Closed);
			Assert.Equal(new[] { "3" }, rest.AsStrings());
			Assert.Throws<InvalidOperationException>(() => streaming.Next());
			s.Close();
		}

		[Fact]
		public void RequestOptionsKeepTheCurrentTimeZone()
		{
			// The current zone comes back as itself, with its daylight saving time, not as a fixed offset.
			RequestOptions options = new RequestOptions();
			options.TimeZone = System.TimeZone.CurrentTimeZone;
			Assert.Same(System.TimeZone.CurrentTimeZone, options.TimeZone);
		}

		[Fact]
		public void MetaDataPointInTimeAndVersionDescribeServerAndLibrary()
		{
			Session s = NewSession("QMeta");
			ContentbaseMetaData md = s.ContentbaseMetaData;
			Assert.Equal("QMeta", md.ContentBaseName);
			Assert.NotEqual(0UL, md.ContentBaseId);
			Assert.Equal("1.0-1", md.ServerVersionString);
			Assert.Equal(new[] { 1, 0, 1 }, new[] { md.ServerMajorVersion, md.ServerMinorVersion, md.ServerPatchVersion });
			Assert.Equal(QuadeLio.Version.VersionString, md.DriverVersionString);
			Assert.Equal(md.ForestNames[0], md.ForestMap[md.ForestIds[0]]);

			ulong before = s.CurrentServerPointInTime;
			Insert(s, "/m.txt", "m", ContentCreateOptions.NewTextInstance());
			Assert.Equal(before + 1, s.CurrentServerPointInTime);
			s.Close();
		}

		[Fact]
		public void QueryErrorsCarryTheServersCodeMessageAndStack()
		{
			Session s = NewSession("");
			AdhocQuery q = s.NewAdhocQuery("1 +");
			XQueryException e = Assert.Throws<XQueryException>(() => s.SubmitRequest(q));
			Assert.Equal("XDMP-UNEXPECTED", e.Code);
			Assert.Equal("err:XPST0003", e.W3CCode);
			Assert.False(e.Retryable);
			Assert.False(string.IsNullOrEmpty(e.Message));
			Assert.Same(q, e.Request);

			server.WriteModule("broken.xqy", "declare variable $x external;\n$x +");
			ModuleInvoke broken = s.NewModuleInvoke("/broken.xqy");
			broken.SetNewIntegerVariable("x", 1);
			e = Assert.Throws<XQueryException>(() => s.SubmitRequest(broken));
			Assert.Equal("/broken.xqy", e.Stack[0].Uri);
			Assert.Equal(2, e.Stack[0].LineNumber);
			s.Close();
		}

		[Fact]
		public void WrongCredentialsAndAServerNotRunningAreTheirOwnExceptions()
		{
			Session s = ContentSourceFactory.NewContentSource(server.ContentSourceUri("", "admin", "wrong")).NewSession();
			RequestPermissionException denied = Assert.Throws<RequestPermissionException>(() => Eval(s, "1"));
			Assert.Equal("admin", denied.User);

			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			s = ContentSourceFactory.NewContentSource(new Uri("xcc://admin:admin@127.0.0.1:" + port + "/")).NewSession();
			Assert.Throws<ServerConnectionException>(() => Eval(s, "1"));

			Assert.Throws<XccConfigException>(() => ContentSourceFactory.NewContentSource(new Uri("http://127.0.0.1:" + port + "/")));
		}
	}
}
