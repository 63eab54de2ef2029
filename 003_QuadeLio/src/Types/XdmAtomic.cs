namespace QuadeLio.Types
{
    public interface XdmAtomic : XdmItem
    {
    }
}
