/*
 * An atomic duration value that can be read as an XdmDuration of its parts.
 */
namespace QuadeLio.Types
{
    public interface XSDuration : XdmAtomic
    {
        XdmDuration AsDuration();
    }
}
