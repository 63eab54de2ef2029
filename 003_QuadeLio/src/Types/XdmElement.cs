/*
 * An element node that can be converted to an XmlElement or an XmlDocument.
 */
namespace QuadeLio.Types
{
    using System.Xml;

    public interface XdmElement : XdmNode
    {
        XmlElement AsXmlElement();

        XmlDocument AsXmlDocument();
    }
}
