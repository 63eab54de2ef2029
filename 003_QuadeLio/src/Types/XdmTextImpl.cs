/*
 * Wraps the library's text node and builds a System.Xml text node from its string value. Each
 * AsXmlText call creates a new XmlDocument to own the text node, so the returned nodes belong to
 * different documents. Any failure is rethrown through ExceptionMapper. AsXmlNode simply calls
 * AsXmlText.
 */
namespace QuadeLio.Types
{
    using System;
    using System.Xml;
    using QuadeLio.Exceptions;
    using com.lordarex.xcc.types;

    class XdmTextImpl : XdmNodeImpl, XdmText
    {
        readonly com.lordarex.xcc.types.XdmText node;

        internal XdmTextImpl(com.lordarex.xcc.types.XdmText node)
            : base(node)
        {
            this.node = node;
        }
        
        public XmlText AsXmlText()
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();

                return xmldoc.CreateTextNode(node.asString());
            }
            catch (System.Exception e)
            {
                throw ExceptionMapper.MapException(e);
            }
        }

        public override XmlNode AsXmlNode()
        {
            return AsXmlText();
        }

        internal new com.lordarex.xcc.types.XdmNode JavaObject
        {
            get { return node; }
        }
    }
}
