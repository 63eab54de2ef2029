namespace QuadeLio.Types
{
    public interface XSYearMonthDuration : XSDuration
    {
    }
}
