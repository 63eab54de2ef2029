/*
 * An atomic float value that can be read as a float or a decimal.
 */
namespace QuadeLio.Types
{
    public interface XSFloat : XdmAtomic
    {
        float AsFloat();
        decimal AsDecimal();
    }
}
