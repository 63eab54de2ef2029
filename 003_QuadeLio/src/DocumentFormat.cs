/*
 * Maps the Java document format constants XML, TEXT, BINARY and NONE onto the .NET Format enum and
 * back. It uses two Hashtables built once in the static constructor.
 */
namespace QuadeLio
{
	public sealed class DocumentFormat
	{
		public enum Format {XML, TEXT, BINARY, NONE}

		private static System.Collections.Hashtable objectToEnum;
		private static System.Collections.Hashtable enumToObject;

		static DocumentFormat()
		{
			// Each of the four formats goes into both tables, so ToEnum(ToObject(f)) returns f for
			// every Format value.
			objectToEnum = new System.Collections.Hashtable();
			objectToEnum.Add(com.lordarex.xcc.DocumentFormat.XML, Format.XML);
			objectToEnum.Add(com.lordarex.xcc.DocumentFormat.TEXT, Format.TEXT);
			objectToEnum.Add(com.lordarex.xcc.DocumentFormat.BINARY, Format.BINARY);
			objectToEnum.Add(com.lordarex.xcc.DocumentFormat.NONE, Format.NONE);

			enumToObject = new System.Collections.Hashtable();
			enumToObject.Add(Format.XML, com.lordarex.xcc.DocumentFormat.XML);
			enumToObject.Add(Format.TEXT, com.lordarex.xcc.DocumentFormat.TEXT);
			enumToObject.Add(Format.BINARY, com.lordarex.xcc.DocumentFormat.BINARY);
			enumToObject.Add(Format.NONE, com.lordarex.xcc.DocumentFormat.NONE);
		}

		internal static Format ToEnum(com.lordarex.xcc.DocumentFormat format)
		{
			// A Java format missing from the table gives null, and the cast to Format then throws.
			return (Format) objectToEnum[format];
		}

		internal static com.lordarex.xcc.DocumentFormat ToObject(Format format)
		{
			return (com.lordarex.xcc.DocumentFormat) enumToObject[format];
		}
	}
}
