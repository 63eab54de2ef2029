/*
 * An item that is a node and can be converted to a System.Xml XmlNode.
 */
namespace QuadeLio.Types
{
    using com.lordarex.xcc.types;
    using java.lang;
    using System.Xml;

    public interface XdmNode : XdmItem
    {
        XmlNode AsXmlNode();
    }
}
