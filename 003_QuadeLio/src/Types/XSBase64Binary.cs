/*
 * An atomic base64 binary value that can be read as bytes.
 */
namespace QuadeLio.Types
{
    public interface XSBase64Binary : XdmAtomic
    {
        byte[] AsBinaryData();
    }
}
