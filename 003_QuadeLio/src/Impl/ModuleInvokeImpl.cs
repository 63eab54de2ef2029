/*
 * Adds a module URI to a request. The base class handles options and variables, while ModuleUri
 * reads and writes the URI on the same Java object, held here under its more specific type.
 */
namespace QuadeLio.Impl
{
	/// <summary> Provides the backing implementation of a ModuleInvoke request object</summary>
	internal class ModuleInvokeImpl : RequestImpl, ModuleInvoke
	{
		private readonly com.lordarex.xcc.ModuleInvoke invoke;

        public ModuleInvokeImpl(com.lordarex.xcc.ModuleInvoke moduleInvoke, RequestOptions options, Session session)
            : base(moduleInvoke, options, session)
        {
            invoke = moduleInvoke;
        }

		public string ModuleUri
		{
			get
			{
				return invoke.getModuleUri();
			}
			set
			{
				invoke.setModuleUri(value);
			}
		}
	}
}
