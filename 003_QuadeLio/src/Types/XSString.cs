namespace QuadeLio.Types
{
    public interface XSString : XdmAtomic
    {
    }
}
