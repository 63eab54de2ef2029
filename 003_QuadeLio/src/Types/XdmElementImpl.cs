/*
 * Element node wrapper. The serialized element from the Java node is parsed into a new
 * XmlDocument, whose document element is the XmlElement; failures go through ExceptionMapper.
 */
using System;
using System.Xml;

using QuadeLio.Exceptions;

namespace QuadeLio.Types
{
	internal class XdmElementImpl : XdmNodeImpl, XdmElement
	{
		private readonly com.lordarex.xcc.types.XdmElement node;

		internal XdmElementImpl(com.lordarex.xcc.types.XdmElement node)
			:base(node)
		{
			this.node = node;
		}

		public XmlDocument AsXmlDocument()
		{
			try
			{
				XmlDocument xmldoc = new XmlDocument();
				xmldoc.LoadXml(node.asString());
				return xmldoc;
			}
			catch (Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
		}

		public XmlElement AsXmlElement()
		{
			return AsXmlDocument().DocumentElement;
		}

		public override XmlNode AsXmlNode()
		{
			return AsXmlElement();
		}
	}
}
