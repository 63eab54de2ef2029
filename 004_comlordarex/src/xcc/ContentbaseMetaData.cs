using System.Collections.Generic;
using System.Globalization;
using com.lordarex.xcc.impl;
using com.lordarex.xcc.types;

namespace com.lordarex.xcc
{
	// What the server reports about a session's content base, with this client's own version.
	public class ContentbaseMetaData
	{
		private readonly string user, contentBaseName, serverVersion;
		private readonly long contentBaseId;
		private readonly IDictionary<long, string> forests;

		internal ContentbaseMetaData(string user, IDictionary<string, string> values, IDictionary<long, string> forests)
		{
			this.user = user;
			this.forests = forests;
			values.TryGetValue("server-version", out serverVersion);
			values.TryGetValue("contentbase-name", out contentBaseName);
			string id;
			values.TryGetValue("contentbase-id", out id);
			contentBaseId = (long)ulong.Parse(id ?? "0", CultureInfo.InvariantCulture);
		}

		public string getDriverVersionString() { return Version.getVersionString(); }
		public int getDriverMajorVersion() { return Version.getVersionMajor(); }
		public int getDriverMinorVersion() { return Version.getVersionMinor(); }
		public int getDriverPatchVersion() { return Version.getVersionPatch(); }
		public string getUser() { return user; }
		public string getContentBaseName() { return contentBaseName; }
		public long getContentBaseId() { return contentBaseId; }
		public long[] getForestIds() { return new List<long>(forests.Keys).ToArray(); }
		public string[] getForestNames() { return new List<string>(forests.Values).ToArray(); }
		public IDictionary<long, string> getForestMap() { return forests; }
		public string getServerVersionString() { return serverVersion; }
		public int getServerMajorVersion() { return serverVersionPart(0); }
		public int getServerMinorVersion() { return serverVersionPart(1); }
		public int getServerPatchVersion() { return serverVersionPart(2); }

		// "1.0-1": major 1, minor 0, patch 1.
		private int serverVersionPart(int index)
		{
			string[] parts = (serverVersion ?? "").Split('.', '-');
			int value;
			return index < parts.Length && int.TryParse(parts[index], NumberStyles.None, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}

	// This client library's own version.
	public static class Version
	{
		public static int getVersionMajor() { return 1; }
		public static int getVersionMinor() { return 0; }
		public static int getVersionPatch() { return 0; }
		public static string getVersionString() { return "1.0.0"; }
	}

	public static class ValueFactory
	{
		public static XdmVariable newVariable(XName name, XdmValue value)
		{
			return new VariableImpl(name, value);
		}
	}
}
