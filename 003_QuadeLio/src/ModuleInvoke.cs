namespace QuadeLio
{
    /// <summary> A Request for invoking an XQuery/XSLT application module </summary>
    public interface ModuleInvoke : Request
    {
        /// <summary>
        /// Gets or sets a module URI - a URI to an xquery module.
        /// If it is a relative URI it will be evaluated relative to the base address.
        /// </summary>
        /// <returns> String containing the module URI </returns>
        string ModuleUri { get; set; }
    }
}
