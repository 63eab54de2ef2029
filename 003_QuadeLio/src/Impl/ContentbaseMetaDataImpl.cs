/*
 * Forwards each member to the Java content-base metadata. Java long ids become ulong, and the Java
 * forest map becomes a Hashtable keyed by the same ulong ids.
 */
using System.Collections;

namespace QuadeLio.Impl
{
	internal class ContentbaseMetaDataImpl : ContentbaseMetaData
	{
		private readonly com.lordarex.xcc.ContentbaseMetaData metaData;
		private readonly Session session;

		internal ContentbaseMetaDataImpl(com.lordarex.xcc.ContentbaseMetaData metaData, Session session)
		{
			this.metaData = metaData;
			this.session = session;
		}

		public string DriverVersionString
		{
			get { return metaData.getDriverVersionString(); }
		}

		public int DriverMajorVersion
		{
			get { return metaData.getDriverMajorVersion(); }
		}

		public int DriverMinorVersion
		{
			get { return metaData.getDriverMinorVersion(); }
		}

		public int DriverPatchVersion
		{
			get { return metaData.getDriverPatchVersion(); }
		}

		public string User
		{
			get { return metaData.getUser(); }
		}

		public string ContentBaseName
		{
			get { return metaData.getContentBaseName(); }
		}

		public ulong ContentBaseId
		{
			get { return unchecked((ulong) metaData.getContentBaseId()); }
		}

		public ulong[] ForestIds
		{
			get
			{
				long[] ids = metaData.getForestIds();
				ulong[] result = new ulong[ids.Length];
				for (int i = 0; i < ids.Length; i++)
				{
					result[i] = unchecked((ulong) ids[i]);
				}
				return result;
			}
		}

		public string[] ForestNames
		{
			get { return metaData.getForestNames(); }
		}

		public IDictionary ForestMap
		{
			get
			{
				Hashtable map = new Hashtable();
				foreach (System.Collections.Generic.KeyValuePair<long, string> forest in metaData.getForestMap())
				{
					map[unchecked((ulong) forest.Key)] = forest.Value;
				}
				return map;
			}
		}

		public string ServerVersionString
		{
			get { return metaData.getServerVersionString(); }
		}

		public int ServerMajorVersion
		{
			get { return metaData.getServerMajorVersion(); }
		}

		public int ServerMinorVersion
		{
			get { return metaData.getServerMinorVersion(); }
		}

		public int ServerPatchVersion
		{
			get { return metaData.getServerPatchVersion(); }
		}

		public Session Session
		{
			get { return session; }
		}
	}
}
