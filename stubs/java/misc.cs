// Stand-in for IKVM's Java class library: the exception types of java.net, javax.xml.parsers and org.xml.sax
// that this project's code tests for.
namespace java.net
{
	public class URISyntaxException : java.lang.Exception
	{
		public URISyntaxException(string message) : base(message) { }
	}
}

namespace javax.xml.parsers
{
	public class ParserConfigurationException : java.lang.Exception
	{
		public ParserConfigurationException(string message) : base(message) { }
	}
}

namespace org.xml.sax
{
	public class SAXException : java.lang.Exception
	{
		public SAXException(string message) : base(message) { }
	}
}
