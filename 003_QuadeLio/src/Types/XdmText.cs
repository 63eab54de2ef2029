/*
 * A text node that can be converted to a System.Xml XmlText.
 */
namespace QuadeLio.Types
{
    using com.lordarex.xcc.types;
    using System.Xml;
    
    public interface XdmText : XdmNode
    {
        XmlText AsXmlText();
    }
}
