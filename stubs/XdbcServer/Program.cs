// Stand-in for the database server: the command line that runs Server until the process is killed.
using System;
using System.Threading;

namespace XdbcServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8010;
			string user = "admin", password = "admin", modules = ".";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--user": user = args[i + 1]; break;
					case "--password": password = args[i + 1]; break;
					case "--modules": modules = args[i + 1]; break;
					default: Console.Error.WriteLine("usage: --port N --user U --password P --modules DIR"); return;
				}
			}
			Server server = new Server(port, user, password, modules);
			server.Start();
			Console.WriteLine("listening on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
