namespace QuadeLio.Types
{
    public interface XDTDayTimeDuration : XSDuration
    {
    }
}
