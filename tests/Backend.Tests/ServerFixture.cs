using System;
using System.IO;
using XdbcServer;
using Xunit;

namespace Backend.Tests
{
	/// <summary>Runs the server stand-in in-process on a free loopback port, user admin/admin, with a temporary
	/// modules directory that tests fill through WriteModule; stopped and removed at the end.</summary>
	public sealed class ServerFixture : IDisposable
	{
		public readonly Server Server;
		public readonly string ModulesDir;

		public ServerFixture()
		{
			ModulesDir = Directory.CreateTempSubdirectory("xdbc-modules-").FullName;
			Server = new Server(0, "admin", "admin", ModulesDir);
			Server.Start();
		}

		public int Port
		{
			get { return Server.Port; }
		}

		/// <summary>The content source URI for a content base ("" for the default one).</summary>
		public Uri ContentSourceUri(string contentBase = "", string user = "admin", string password = "admin")
		{
			return new Uri("xcc://" + user + ":" + password + "@127.0.0.1:" + Port + "/" + contentBase);
		}

		public void WriteModule(string name, string text)
		{
			File.WriteAllText(Path.Combine(ModulesDir, name), text);
		}

		public void Dispose()
		{
			Server.Dispose();
			Directory.Delete(ModulesDir, true);
		}
	}

	/// <summary>Test classes marked [Collection("Server")] share one server.</summary>
	[CollectionDefinition("Server")]
	public class ServerCollection : ICollectionFixture<ServerFixture>
	{
	}
}
