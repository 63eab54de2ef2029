/*
 * An atomic decimal value that can be read as a .NET decimal.
 */
namespace QuadeLio.Types
{
    public interface XSDecimal : XdmAtomic
    {
        decimal AsDecimal();
    }
}
