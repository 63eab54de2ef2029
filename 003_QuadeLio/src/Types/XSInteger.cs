/*
 * An atomic integer that can be read as a decimal, an unsigned 64-bit value, a long or an int.
 */
namespace QuadeLio.Types
{
    public interface XSInteger : XdmAtomic
    {
        decimal AsDecimal();

        ulong AsUInt64();

        long AsLong();

        int AsInteger();
    }
}
