/*
 * An atomic value that can be read as a .NET bool.
 */
namespace QuadeLio.Types
{
    public interface XSBoolean : XdmAtomic
    {
        bool AsBoolean();
    }
}
