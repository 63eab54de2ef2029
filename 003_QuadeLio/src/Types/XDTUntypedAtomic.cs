namespace QuadeLio.Types
{
    public interface XDTUntypedAtomic : XdmAtomic
    {
    }
}
