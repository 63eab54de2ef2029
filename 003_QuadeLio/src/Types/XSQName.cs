namespace QuadeLio.Types
{
    public interface XSQName : XdmAtomic
    {
    }
}
