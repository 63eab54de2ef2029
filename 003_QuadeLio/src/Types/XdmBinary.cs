/*
 * A binary node whose content can be read as bytes.
 */
namespace QuadeLio.Types
{
    public interface XdmBinary : XdmNode
    {
        byte[] AsBinaryData();
    }
}
