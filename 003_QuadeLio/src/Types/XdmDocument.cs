/*
 * A document node that can be converted to a System.Xml XmlDocument.
 */
namespace QuadeLio.Types
{
    using System.Xml;

    public interface XdmDocument : XdmNode
    {
        XmlDocument AsXmlDocument();
    }
}
