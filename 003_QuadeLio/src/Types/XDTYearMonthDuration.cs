namespace QuadeLio.Types
{
    public interface XDTYearMonthDuration : XSDuration
    {
    }
}
