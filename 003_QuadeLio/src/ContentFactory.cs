/*
 * Creates Content instances from a URI, the document bytes and the create options, wrapping the
 * Java content made from the same values.
 */
using QuadeLio.Impl;

namespace QuadeLio
{
	/// <summary> Static helper methods for creating Content instances to insert.</summary>
	public sealed class ContentFactory
	{
		private ContentFactory()
		{
		}

		/// <summary> Returns a Content holding the given bytes, to be inserted under the given URI.</summary>
		public static Content NewContent(string uri, byte[] data, ContentCreateOptions options)
		{
			return new ContentImpl(
				com.lordarex.xcc.ContentFactory.newContent(uri, data, (options == null) ? null : options.JavaObject)
				, options);
		}
	}
}
