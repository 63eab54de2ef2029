/*
 * An atomic hex binary value that can be read as bytes.
 */
namespace QuadeLio.Types
{
    public interface XSHexBinary : XdmAtomic
    {
        byte[] AsBinaryData();
    }
}
