/*
 * Holds a server's address and default login and content base, and makes sessions from them: each
 * newSession overload fills in what the caller left out from these stored values and hands a
 * SessionImpl new credentials. UserCredentialsImpl turns a user name and password into an HTTP
 * Basic authorization value. ByteArrayContent presents an in-memory byte array as content that can
 * be read any number of times.
 */
using System;
using System.Text;
using com.lordarex.xcc.impl.handlers;

namespace com.lordarex.xcc.impl
{
	internal sealed class ContentSourceImpl : ContentSource
	{
		private readonly string host, user, password, contentbase;
		private readonly int port;

		public ContentSourceImpl(string host, int port, string user, string password, string contentbase)
		{
			this.host = host;
			this.port = port;
			this.user = user;
			this.password = password;
			this.contentbase = contentbase;
		}

		public Session newSession()
		{
			return newSession(user, password, contentbase);
		}

		public Session newSession(string contentbaseId)
		{
			return newSession(user, password, contentbaseId);
		}

		// A null content base is this source's own.
		public Session newSession(string userName, string password, string contentbaseId)
		{
			// Each session gets its own credentials object, built from the user name and password
			// passed here.
			return new SessionImpl(host, port, new UserCredentialsImpl(userName, password), contentbaseId ?? contentbase);
		}
	}

	internal sealed class UserCredentialsImpl : UserCredentials
	{
		private readonly string user, password;

		public UserCredentialsImpl(string user, string password)
		{
			this.user = user;
			this.password = password;
		}

		public string getUserName()
		{
			return user;
		}

		public string toHttpBasicAuth()
		{
			// Example: user "a" and password "b" give "a:b", whose UTF-8 bytes encode to "Basic
			// YTpi".
			return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
		}
	}

	// Content whose data is a byte array held in memory.
	internal sealed class ByteArrayContent : Content
	{
		private readonly string uri;
		private readonly byte[] data;
		private readonly ContentCreateOptions options;

		public ByteArrayContent(string uri, byte[] data, ContentCreateOptions options)
		{
			this.uri = uri;
			this.data = data;
			// A null options argument becomes default options, so getCreateOptions never returns
			// null.
			this.options = options ?? new ContentCreateOptions();
		}

		public string getUri() { return uri; }
		public ContentCreateOptions getCreateOptions() { return options; }
		public bool isRewindable() { return true; }
		/// <summary>
		/// Nothing to reset, because openDataStream starts a new stream at offset zero on each
		/// call.
		/// </summary>
		public void rewind() { }
		public long size() { return data.Length; }
		public void close() { }

		public java.io.InputStream openDataStream()
		{
			// The MemoryStream is read-only over the same array, so readers cannot change the
			// content's bytes.
			return new StreamInput(new System.IO.MemoryStream(data, false));
		}
	}
}
