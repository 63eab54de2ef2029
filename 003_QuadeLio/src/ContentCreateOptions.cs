using System;
using System.Text;
using com.lordarex.xcc;
using java.io;
using System.Globalization ;

namespace QuadeLio
{
	/// <summary> A ContentCreateOptions instance to expose methods to set and get various
	/// attributes that define how documents and binaries are to be created via the
	/// XCC API. While each content is created with an instance of this class, the
	/// same instance can be used for more than one content instance.</summary>

	public class ContentCreateOptions
	{
		public static readonly string DEFAULT_ENCODING = "UTF-8";
		public static readonly int MIN_BUFFER_SIZE = 256;
		public static readonly int MAX_BUFFER_SIZE = 1024 * 12 * 1024; // 12 megabytes

		private com.lordarex.xcc.ContentCreateOptions options;

		/// <summary> Constructs an instance having the supplied ContentCreateOptions </summary>
		internal ContentCreateOptions(com.lordarex.xcc.ContentCreateOptions createOptions)
		{
			this.options = createOptions;
		}

		/// <summary> Constructs an instance having default values for options</summary>
		public ContentCreateOptions()
		{
			//NOTE: This constructor must be public in the C# version, since subclasses are permitted.
			options = new com.lordarex.xcc.ContentCreateOptions();
		}

		/// <summary> Returns the document format specified 
		/// Note: If the format is not expected in the database, a warning may be logged to the underlying log, 
		/// however, it isn't treated as an exception.
		/// </summary>
		///  <returns>DocumentFormat.Format enum</returns>
		/// <seealso cref="QuadeLio.DocumentFormat"/>
		/// 
		public virtual DocumentFormat.Format Format
		{
			get
			{
				return DocumentFormat.ToEnum(options.getFormat());
			}
			set
			{
				options.setFormat(DocumentFormat.ToObject(value));
			}
		}

		/// <summary> Returns the document repair level specified 
		/// </summary>
		///  <returns>the document repair level specified using the DocumentRepairLevel.Level enum</returns>
		/// <seealso cref="QuadeLio.DocumentRepairLevel"/>
		/// 
		public virtual DocumentRepairLevel.Level RepairLevel
		{
			get
			{
				return DocumentRepairLevel.ToEnum(options.getRepairLevel());
			}
			set
			{
				options.setRepairLevel(DocumentRepairLevel.ToObject(value));
			}
		}

		/// <summary> Returns the reference locale specified 
		/// </summary>
		///  <returns>the locale specified. Specified value may be the content local defined in the underlying server context.</returns>
		/// 
		public virtual CultureInfo Locale
		{
			get
			{
				java.util.Locale loc = options.getLocale();
				string language;
				if (! loc.getCountry().Equals(""))
					language = loc.getLanguage() + "-" + loc.getCountry();
				else
					language = loc.getLanguage();
					
				return new CultureInfo(language);

			}
			set
			{
				options.setLocale(convertToLocale(value));
			}
		}

		private static java.util.Locale convertToLocale(CultureInfo locale)
		{
			string language = locale.TwoLetterISOLanguageName;
			int dash = locale.Name.IndexOf("-");
			string country = (dash < 0) ? "" : locale.Name.Substring(dash + 1);
			return new java.util.Locale(language, country);
		}

		/// <summary> Returns whether entity resolution is to be performed on XML documents</summary>
		/// <returns> true if entities are to be resolved, false otherwise
		/// </returns>
		/// <seealso cref="ResolveBufferSize">
		/// </seealso>
		/// 
		public virtual bool ResolveEntities
		{
			get
			{
				return options.getResolveEntities();
			}
			set
			{
				options.setResolveEntities(value);
			}
		}

		/// <summary> Returns the buffer size for entity resolution</summary>
		/// <returns> the buffer size for entity resolution
		/// </returns>
		/// <seealso cref="ResolveEntities">
		/// </seealso>

		public virtual int ResolveBufferSize
		{
			get
			{
				return options.getResolveBufferSize();
			}
			set
			{
				options.setResolveBufferSize(value);
			}
		}

		/// <summary> Returns the document quality.
		/// Note: If the quality is not in the expected range in the database, a warning may be logged to the underlying log, 
		/// however, it isn't treated as an exception.
		/// </summary>
		///  <returns>the document quality
		///</returns>
		/// 
		public virtual int Quality
		{
			get
			{
				return options.getQuality();
			}

			set
			{
				options.setQuality(value);
			}
		}

		/// <summary> Returns the default element namespace for XML document creation</summary>
		/// <returns> the default namespace to apply to XML documents.
		/// </returns>
		public virtual string Namespace
		{
			get
			{
				return options.getNamespace();
			}
			set
			{
				options.setNamespace(value);
			}
		}

		/// <summary> Returns the xml:lang, default element xml:lang attribute for XML document
		/// creation
		/// </summary>
		/// <returns> the xml:lang to associate with XML documents
		/// </returns>

		public virtual string Language
		{
			get
			{
				return options.getLanguage();
			}
			set
			{
				options.setLanguage(value);
			}
		}

		/// <summary> Returns an immutable array of strings that are to be applied as document
		/// collection membertship, upon creation. The collection may be null. An empty
		/// array is a valid return type, and implies the default collection.
		/// Each collection is a string URI designator whose format is often similar to
		/// a web URL, but otherwise holds no special semantic. An empty string or a
		/// null value indicates the default collection.
		/// </summary>
		/// <returns> an array of strings describing one or more collections
		/// </returns>

		public virtual String[] Collections
		{
			get
			{
				return options.getCollections();
			}
			set
			{
				options.setCollections(value);
			}
		}

		/// <summary> Returns the ContentPermission objects that are to be applied upon document
		/// creation. this method is used to retrieve permissions intended for the
		/// document when it is created.
		/// <p/>
		/// The array may be null, and this indicates that the default permissions will
		/// be assigned.
		/// </summary>
		/// <returns>the permissions for document creation
		/// </returns>
		/// <seealso cref="ContentPermission">
		/// </seealso>

		private ContentPermission[] perms = null;
		public virtual ContentPermission[] Permissions
		{
			get
			{
				return perms;
			}
			set
			{
				if (value == null)
				{
					perms = null;
					options.setPermissions(null);
					return;
				}

				perms = (ContentPermission[])value.Clone();
				com.lordarex.xcc.ContentPermission[] javaperms =
					new com.lordarex.xcc.ContentPermission[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					javaperms[i] = value[i].Permission;
				}
				options.setPermissions(javaperms);
			}
		}

		/// <summary> Returns an XML specific instance for document creation. The underlying
		/// implmentation should optimize performance according to the type of
		/// document. A user is still allowed to use this class for both XML and
		/// non-XML document creation..
		/// </summary>
		/// <returns> a new instance of ContentCreateOptions
		/// </returns>
		/// <seealso cref="NewTextInstance">
		/// </seealso>
		/// <seealso cref="NewBinaryInstance">
		/// </seealso>

		public static ContentCreateOptions NewXmlInstance()
		{
			return new ContentCreateOptions(com.lordarex.xcc.ContentCreateOptions.newXmlInstance());
		}

		/// <summary> Returns a non XML, text specific instance for document creation. The
		/// underlying implmentation should optimize performance according to the
		/// type of document. A user is still allowed to use this class for both XML
		/// and non-XML document creation..
		/// </summary>
		/// <returns> a new instance of ContentCreateOptions
		/// </returns>
		/// <seealso cref="NewXmlInstance">
		/// </seealso>
		/// <seealso cref="NewBinaryInstance">
		/// </seealso>

		public static ContentCreateOptions NewTextInstance()
		{
			return new ContentCreateOptions(com.lordarex.xcc.ContentCreateOptions.newTextInstance());
		}

		/// <summary> Returns a non XML, binary specific instance for document creation. The
		/// underlying implmentation should optimize performance according to the
		/// type of document. A user is still allowed to use this class for both XML
		/// and non-XML document creation..
		/// </summary>
		/// <returns> a new instance of ContentCreateOptions
		/// </returns>
		/// <seealso cref="NewXmlInstance">
		/// </seealso>
		/// <seealso cref="NewTextInstance">
		/// </seealso>

		public static ContentCreateOptions NewBinaryInstance()
		{
			return new ContentCreateOptions(com.lordarex.xcc.ContentCreateOptions.newBinaryInstance());
		}

		/// <summary> Sets XML document creation format.
		/// <p/>
		/// Note: If the format is not one of the expected values, a warning may be logged to the underlying log, 
		/// however, no exception will be thrown.
		/// </summary>

		public virtual void SetFormatXml()
		{
			options.setFormatXml();
		}

		/// <summary> Sets Text document creation format.
		/// <p/>
		/// Note: If the format is not one of the expected values, a warning may be logged to the underlying log, 
		/// however, no exception will be thrown.
		/// </summary>

		public virtual void SetFormatText()
		{
			options.setFormatText();
		}

		/// <summary> Sets Binary document creation format.
		/// <p/>
		/// Note: If the format is not one of the expected values, a warning may be logged to the underlying log, 
		/// however, no exception will be thrown.
		/// </summary>

		public virtual void SetFormatBinary()
		{
			options.setFormatBinary();
		}

		/// <summary> The placeKeys on the ContentCreateOptions, an array specifying the place hierarchy we wish to match.
		/// </summary>

		private decimal[] placeKeys = null;
		public virtual decimal[] PlaceKeys
		{
			get
			{
				return placeKeys;
			}
			set
			{
				if (value == null)
				{
					options.setPlaceKeys(null);
					placeKeys = null;
					return;
				}
				placeKeys = (decimal[])value.Clone();

				java.math.BigInteger[] javaplacekeys = new java.math.BigInteger[value.Length];
				for (int i = 0; i < javaplacekeys.Length; i++)
				{
					javaplacekeys[i] = new java.math.BigInteger(value[i].ToString());
				}
				options.setPlaceKeys(javaplacekeys);
			}
		}

		/// <summary> Returns the encoding to use when creating documents.</summary>
		/// <returns> the encoding
		/// </returns>

		public virtual string Encoding
		{
			get
			{
				return options.getEncoding();
			}
			set
			{
				options.setEncoding(value);
			}
		}

		/// <summary> Returns the buffer size to use when connecting with underlying resources</summary>
		/// <returns> bytes to use when buffering data from underlying IO mechanism
		/// </returns>
		public virtual int BufferSize
		{
			get
			{
				return options.getBufferSize();
			}
			set
			{
				options.setBufferSize(value);
			}
		}

		/* =========== begin helper methods ============ */

		internal com.lordarex.xcc.ContentCreateOptions JavaObject
		{
			get
			{
				return options;
			}
		}
	}
}
