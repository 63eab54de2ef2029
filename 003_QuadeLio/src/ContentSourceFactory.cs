/*
 * Creates content sources from an xcc:// URI by wrapping the Java content source. A Java
 * configuration error becomes XccConfigException, other Java failures go through ExceptionMapper.
 */
using QuadeLio.Exceptions;
using QuadeLio.Impl;

namespace QuadeLio
{
	/// <summary> Static helper methods for creating ContentSource instances.</summary>
	public sealed class ContentSourceFactory
	{
		private ContentSourceFactory()
		{
		}

		/// <summary> Returns a ContentSource for a URI of the form xcc://user:password@host:port/contentbase.</summary>
		public static ContentSource NewContentSource(System.Uri uri)
		{
			try
			{
				return new ContentSourceImpl(com.lordarex.xcc.ContentSourceFactory.newContentSource(uri));
			}
			catch (com.lordarex.xcc.exceptions.XccConfigException e)
			{
				throw new XccConfigException(e);
			}
			catch (System.Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
		}
	}
}
