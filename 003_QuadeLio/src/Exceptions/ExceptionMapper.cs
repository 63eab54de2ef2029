/*
 * Translates exceptions from the underlying Java layer into their nearest .NET counterparts, and
 * defines a request exception that carries the user name reported by a permission failure.
 * MapException tests the types in order and returns the first match, and anything that is not a
 * Java exception is returned unchanged.
 */
using System;
using com.lordarex.xcc.exceptions;

namespace QuadeLio.Exceptions
{
	class ExceptionMapper
	{
        public static System.Exception MapException(System.Exception x)
        {
            if (x is java.io.IOException)
            {
                return new System.IO.IOException(x.Message);
            }
            if (x is java.net.URISyntaxException)
            {
                return new UriFormatException(x.Message);
            }
            if (x is java.lang.IllegalArgumentException)
            {
                return new System.ArgumentOutOfRangeException(x.Message, x);
            }
            if (x is java.lang.IllegalStateException)
            {
                return new System.InvalidOperationException(x.Message, x);
            }
            if (x is java.lang.UnsupportedOperationException)
            {
                return new System.NotSupportedException(x.Message, x);
            }
            if (x is javax.xml.parsers.ParserConfigurationException)
            {
                return new System.Xml.XmlException(x.Message);
            }
            if (x is org.xml.sax.SAXException)
            {
                return new System.Xml.XmlException(x.Message);
            }
            if (x is java.util.NoSuchElementException)
            {
                return  new System.InvalidOperationException(x.Message);
            }
            // Kept last because every Java type checked above derives from java.lang.Exception;
            // any Java exception not matched earlier becomes a plain System.Exception that keeps
            // the original as its inner exception.
            if (x is java.lang.Exception)
            {
                return new System.Exception(x.Message, x);
            }
            return x;
        }
	}

	[Serializable]
	public class RequestPermissionException : RequestException
	{
		private readonly System.String user;

		internal RequestPermissionException(com.lordarex.xcc.exceptions.RequestPermissionException e, Request request) : base(e, request)
		{
			// Copies the user name once, so User reads it without calling back into the wrapped
			// exception.
			user = e.getUser();
		}

		public string User
		{
			get
			{
				return user;
			}
		}
	}
}
