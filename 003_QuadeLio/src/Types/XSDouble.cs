/*
 * An atomic double value that can be read as a double or a decimal.
 */
namespace QuadeLio.Types
{
    public interface XSDouble : XdmAtomic
    {
        double AsDouble();

        decimal AsDecimal();
    }
}
