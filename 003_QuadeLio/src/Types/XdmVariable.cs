namespace QuadeLio.Types
{
    /// <summary>
    /// An interface representing XdmVariable.
    /// </summary>
    /// <version>	2.0, 06/26/2007 </version>
    /// <since>		2.0 </since>
    public interface XdmVariable
    {
        XName Name { get; }

        XdmValue Value { get; }
    }
}
