/*
 * Adapts a Java content object to the .NET Content interface, and each member forwards to the
 * wrapped object. The Java data stream is handed back as a .NET Stream. Java failures while
 * opening or rewinding become library exceptions. The create options are only stored and returned.
 */
using System;
using System.IO;

using QuadeLio.Exceptions;
using QuadeLio.IO;
using Exception = System.Exception;

namespace QuadeLio.Impl
{
	internal class ContentImpl : Content
	{
		private readonly com.lordarex.xcc.Content content;
		private readonly ContentCreateOptions options;

		internal ContentImpl(com.lordarex.xcc.Content content, ContentCreateOptions options)
		{
			this.content = content;
			this.options = options;
		}
	
		public String Uri
		{
			get
			{
				return content.getUri();
			}
		}

		public ContentCreateOptions CreateOptions
		{
			get
			{
				return options;
			}
		}

		public bool Rewindable
		{
			get
			{
				return content.isRewindable();
			}
		}

		public Stream OpenDataStream()
		{
			try
			{
				// The adapter exposes the Java input stream as a System.IO.Stream, and any failure
				// is rethrown through ExceptionMapper.
				return new JInputStreamAdapter(content.openDataStream());
			}
			catch (Exception ex)
			{
				throw ExceptionMapper.MapException(ex);
			}
		}

		public void Rewind()
		{
			try
			{
				content.rewind();
			}
			catch (Exception ex)
			{
				throw ExceptionMapper.MapException(ex);
			}
		}
	
		public long Size()
		{
			return content.size();
		}

		public void Close()
		{
			content.close();
		}

		/// <summary>
		/// Gives other library types the wrapped object so they can call the Java client directly.
		/// </summary>
		internal com.lordarex.xcc.Content JavaObject
		{
			get
			{
				return content;
			}
		}
	}
}
