/*
 * Wraps a module spawn request from the underlying library. The base request handles options and
 * session, while ModuleUri reads and writes the module URI on the wrapped object.
 */
using com.lordarex.xcc ;
using com.lordarex.xcc.impl ;
using com.lordarex.xcc.exceptions ;
using QuadeLio.Exceptions;

namespace QuadeLio.Impl
{
	class ModuleSpawnImpl : RequestImpl, ModuleSpawn
	{
		
		private readonly com.lordarex.xcc.ModuleSpawn spawn;
			
		internal ModuleSpawnImpl(com.lordarex.xcc.ModuleSpawn moduleSpawn, RequestOptions options, Session session) 
			: base(moduleSpawn, options, session)
		{
			spawn = moduleSpawn;
		}
		
		public string ModuleUri
		{
			get
			{
				return spawn.getModuleUri();
			}
			set
			{
				spawn.setModuleUri(value);
			}
		}	
	}
}
