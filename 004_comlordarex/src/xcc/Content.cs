using com.lordarex.xcc.impl;

namespace com.lordarex.xcc
{
	// A document to insert: its URI, create options and data.
	public interface Content
	{
		string getUri();
		ContentCreateOptions getCreateOptions();
		bool isRewindable();
		void rewind();
		long size();
		void close();
		java.io.InputStream openDataStream();
	}

	public static class ContentFactory
	{
		public static Content newContent(string uri, byte[] data, ContentCreateOptions options)
		{
			return new ByteArrayContent(uri, data, options);
		}
	}

	// How an inserted document is stored. Format, collections, permissions, quality, language, namespace and
	// encoding reach the server; the other values are kept for the caller.
	public class ContentCreateOptions
	{
		private DocumentFormat format = DocumentFormat.NONE;
		private DocumentRepairLevel repairLevel = DocumentRepairLevel.DEFAULT;
		private java.util.Locale locale = java.util.Locale.getDefault();
		private bool resolveEntities;
		private int resolveBufferSize = 16 * 1024;
		private int quality;
		private string ns, language, encoding = "UTF-8";
		private string[] collections;
		private ContentPermission[] permissions;
		private java.math.BigInteger[] placeKeys;
		private int bufferSize = 16 * 1024;

		public static ContentCreateOptions newXmlInstance() { return withFormat(DocumentFormat.XML); }
		public static ContentCreateOptions newTextInstance() { return withFormat(DocumentFormat.TEXT); }
		public static ContentCreateOptions newBinaryInstance() { return withFormat(DocumentFormat.BINARY); }

		private static ContentCreateOptions withFormat(DocumentFormat format)
		{
			ContentCreateOptions options = new ContentCreateOptions();
			options.format = format;
			return options;
		}

		// NONE lets the server choose the format.
		public DocumentFormat getFormat() { return format; }
		public void setFormat(DocumentFormat value) { format = value; }
		public void setFormatXml() { format = DocumentFormat.XML; }
		public void setFormatText() { format = DocumentFormat.TEXT; }
		public void setFormatBinary() { format = DocumentFormat.BINARY; }
		public DocumentRepairLevel getRepairLevel() { return repairLevel; }
		public void setRepairLevel(DocumentRepairLevel value) { repairLevel = value; }
		public java.util.Locale getLocale() { return locale; }
		public void setLocale(java.util.Locale value) { locale = value ?? java.util.Locale.getDefault(); }
		public bool getResolveEntities() { return resolveEntities; }
		public void setResolveEntities(bool value) { resolveEntities = value; }
		public int getResolveBufferSize() { return resolveBufferSize; }
		public void setResolveBufferSize(int value) { resolveBufferSize = value; }
		public int getQuality() { return quality; }
		public void setQuality(int value) { quality = value; }
		public string getNamespace() { return ns; }
		public void setNamespace(string value) { ns = value; }
		public string getLanguage() { return language; }
		public void setLanguage(string value) { language = value; }
		// null or empty: the default collections.
		public string[] getCollections() { return collections; }
		public void setCollections(string[] value) { collections = value; }
		// null: the default permissions.
		public void setPermissions(ContentPermission[] value) { permissions = value; }
		internal ContentPermission[] getPermissions() { return permissions; }
		public void setPlaceKeys(java.math.BigInteger[] value) { placeKeys = value; }
		// The character encoding of XML and text data; it is sent as UTF-8.
		public string getEncoding() { return encoding; }
		public void setEncoding(string value) { encoding = value; }
		public int getBufferSize() { return bufferSize; }
		public void setBufferSize(int value) { bufferSize = value; }
	}

	public class ContentPermission
	{
		private readonly ContentCapability capability;
		private readonly string role;

		public ContentPermission(ContentCapability capability, string role)
		{
			if (capability == null)
				throw new java.lang.IllegalArgumentException("A permission needs a capability");
			this.capability = capability;
			this.role = role;
		}

		public static ContentPermission newReadPermission(string role) { return new ContentPermission(ContentCapability.READ, role); }
		public static ContentPermission newInsertPermission(string role) { return new ContentPermission(ContentCapability.INSERT, role); }
		public static ContentPermission newUpdatePermission(string role) { return new ContentPermission(ContentCapability.UPDATE, role); }
		public static ContentPermission newExecutePermission(string role) { return new ContentPermission(ContentCapability.EXECUTE, role); }

		public ContentCapability getCapability() { return capability; }
		public string getRole() { return role; }

		// The form the insert request carries: capability:role.
		public string toString()
		{
			return capability + ":" + role;
		}
	}

	public sealed class ContentCapability
	{
		public static readonly ContentCapability READ = new ContentCapability("read");
		public static readonly ContentCapability INSERT = new ContentCapability("insert");
		public static readonly ContentCapability UPDATE = new ContentCapability("update");
		public static readonly ContentCapability EXECUTE = new ContentCapability("execute");

		private readonly string name;

		private ContentCapability(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public sealed class DocumentFormat
	{
		public static readonly DocumentFormat XML = new DocumentFormat("xml");
		public static readonly DocumentFormat TEXT = new DocumentFormat("text");
		public static readonly DocumentFormat BINARY = new DocumentFormat("binary");
		public static readonly DocumentFormat NONE = new DocumentFormat("none");

		private readonly string name;

		private DocumentFormat(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public sealed class DocumentRepairLevel
	{
		public static readonly DocumentRepairLevel DEFAULT = new DocumentRepairLevel();
		public static readonly DocumentRepairLevel NONE = new DocumentRepairLevel();
		public static readonly DocumentRepairLevel FULL = new DocumentRepairLevel();

		private DocumentRepairLevel()
		{
		}
	}
}
