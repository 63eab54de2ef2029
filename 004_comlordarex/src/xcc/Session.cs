using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.impl;

namespace com.lordarex.xcc
{
	// A server and its credentials; each session opens its own connections to it.
	public interface ContentSource
	{
		Session newSession();
		Session newSession(string contentbaseId);
		Session newSession(string userName, string password, string contentbaseId);
	}

	public interface UserCredentials
	{
		string getUserName();
		string toHttpBasicAuth();
	}

	// A conversation with one content base. Requests run at once; with auto-commit off, inserts are
	// held until commit() and dropped by rollback().
	public interface Session
	{
		UserCredentials getUserCredentials();
		string getContentBaseName();
		bool getAutoCommit();
		void setAutoCommit(bool autoCommit);
		bool isClosed();
		ContentbaseMetaData getContentbaseMetaData();
		RequestOptions getDefaultRequestOptions();
		void setDefaultRequestOptions(RequestOptions options);
		RequestOptions getEffectiveRequestOptions();
		java.math.BigInteger getCurrentServerPointInTime();
		object getUserObject();
		void setUserObject(object userObject);
		void commit();
		void rollback();
		void close();
		AdhocQuery newAdhocQuery(string query, RequestOptions options);
		ModuleInvoke newModuleInvoke(string moduleUri, RequestOptions options);
		ModuleSpawn newModuleSpawn(string moduleUri, RequestOptions options);
		ResultSequence submitRequest(Request request);
		void insertContent(Content[] contents);
	}

	public static class ContentSourceFactory
	{
		// From xcc://user:password@host:port/contentbase; the user info is unescaped, the content base may be left out.
		public static ContentSource newContentSource(System.Uri uri)
		{
			if (uri == null || !uri.IsAbsoluteUri || uri.Scheme != "xcc" || string.IsNullOrEmpty(uri.Host) || uri.Port < 0)
				throw new XccConfigException("Not an xcc://user:password@host:port/contentbase URI: " + uri);
			string[] userInfo = uri.UserInfo.Split(new char[] { ':' }, 2);
			string path = uri.AbsolutePath.Trim('/');
			return new ContentSourceImpl(uri.Host, uri.Port, System.Uri.UnescapeDataString(userInfo[0]),
				userInfo.Length > 1 ? System.Uri.UnescapeDataString(userInfo[1]) : "",
				path.Length == 0 ? null : System.Uri.UnescapeDataString(path));
		}
	}
}
