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
                java.io.IOException ex = (java.io.IOException)x;
                return new System.IO.IOException(ex.Message);
            }
            if (x is java.net.URISyntaxException)
            {
                java.net.URISyntaxException ex = (java.net.URISyntaxException)x;
                return new UriFormatException(ex.Message);
            }
            if (x is java.lang.IllegalArgumentException)
            {
                java.lang.IllegalArgumentException ex = (java.lang.IllegalArgumentException)x;
                return new System.ArgumentOutOfRangeException(ex.Message, ex);
            }
            if (x is java.lang.IllegalStateException)
            {
                java.lang.IllegalStateException ex = (java.lang.IllegalStateException)x;
                return new System.InvalidOperationException(ex.Message, ex);
            }
            if (x is java.lang.UnsupportedOperationException)
            {
                java.lang.UnsupportedOperationException ex = (java.lang.UnsupportedOperationException)x;
                return new System.NotSupportedException(ex.Message, ex);
            }
            if (x is javax.xml.parsers.ParserConfigurationException)
            {
                javax.xml.parsers.ParserConfigurationException ex = (javax.xml.parsers.ParserConfigurationException)x;
                return new System.Xml.XmlException(ex.Message);
            }
            if (x is org.xml.sax.SAXException)
            {
                org.xml.sax.SAXException ex = (org.xml.sax.SAXException)x;
                return new System.Xml.XmlException(ex.Message);
            }
            if (x is java.util.NoSuchElementException)
            {
                java.util.NoSuchElementException ex = (java.util.NoSuchElementException)x;
                return  new System.InvalidOperationException(ex.Message);
            }
            if (x is java.lang.Exception)
            {
                java.lang.Exception ex = (java.lang.Exception)x;
                return new System.Exception(ex.Message, ex);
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
