namespace QuadeLio
{
    public interface ModuleInvoke : Request
    {
        /// <summary>
        /// Returns the URI of the module to invoke.
        /// </summary>
        /// <returns> String containing the module URI </returns>
        string ModuleUri { get; set; }
    }
}
