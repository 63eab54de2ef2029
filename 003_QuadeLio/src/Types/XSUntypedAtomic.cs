namespace QuadeLio.Types
{
    public interface XSUntypedAtomic : XdmAtomic
    {
    }
}
