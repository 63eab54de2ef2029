using System;
using System.Text;
using com.lordarex.xcc;
using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.types;
using Xunit;

namespace Backend.Tests
{
	[Collection("Server")]
	public class XccTests
	{
		readonly ServerFixture server;

		public XccTests(ServerFixture server)
		{
			this.server = server;
		}

		Session NewSession(string contentBase = "xcctests", string user = "admin")
		{
			return ContentSourceFactory.newContentSource(server.ContentSourceUri(contentBase, user)).newSession();
		}

		ResultSequence Eval(Session s, string query, bool cache = true)
		{
			RequestOptions options = new RequestOptions();
			options.setCacheResult(cache);
			return s.submitRequest(s.newAdhocQuery(query, options));
		}

		[Fact]
		public void InsertsWaitForCommitWhenAutoCommitIsOff()
		{
			Session s = NewSession("xcctx");
			Assert.Throws<java.lang.IllegalStateException>(() => s.commit());
			s.setAutoCommit(false);
			s.insertContent(new[] { ContentFactory.newContent("/r.txt", new byte[] { 65 }, ContentCreateOptions.newTextInstance()) });
			s.rollback();
			s.insertContent(new[] { ContentFactory.newContent("/c.txt", new byte[] { 66 }, ContentCreateOptions.newTextInstance()) });
			Assert.Equal(0, Eval(s, "doc('/c.txt')").size());

			s.commit();
			Assert.Equal("B", Eval(s, "doc('/c.txt')").asString());
			Assert.Equal(0, Eval(s, "doc('/r.txt')").size());
		}

		[Fact]
		public void StreamingSequenceReadsOnce_CachedOneRewinds()
		{
			Session s = NewSession("xccstream");
			s.insertContent(new[] { ContentFactory.newContent("/s.xml", Encoding.UTF8.GetBytes("<s/>"), ContentCreateOptions.newXmlInstance()) });
			string query = "doc('/s.xml'), doc('/s.xml'), 'end'";

			ResultSequence streaming = Eval(s, query, false);
			Assert.Equal(-1, streaming.size());
			ResultItem first = streaming.next();
			Assert.False(first.isCached());
			Assert.Equal("<s/>", first.asString());
			Assert.Throws<java.lang.IllegalStateException>(() => first.asString());
			ResultItem second = streaming.next();
			Assert.True(second.isFetchable());
			Assert.Equal("end", streaming.next().asString());
			Assert.False(second.isFetchable());
			Assert.Null(streaming.next());
			Assert.Throws<java.lang.IllegalStateException>(() => streaming.rewind());

			ResultSequence cached = Eval(s, query);
			Assert.Equal(3, cached.size());
			while (cached.next() != null) { }
			cached.rewind();
			Assert.Equal("<s/>", cached.next().asString());
			Assert.Equal("<s/>", cached.current().asString());
		}
	}
}
