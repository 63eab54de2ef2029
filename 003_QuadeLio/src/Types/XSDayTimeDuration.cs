namespace QuadeLio.Types
{
    public interface XSDayTimeDuration : XSDuration
    {
    }
}
