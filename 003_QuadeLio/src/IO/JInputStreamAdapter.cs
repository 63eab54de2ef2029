/*
 * Presents a Java input stream as a read-only, forward-only .NET Stream. Reads pass straight
 * through to the Java stream. Write, Seek, SetLength and Position all throw NotSupportedException,
 * and the Can properties report that only reading is supported.
 */
using System;
using System.IO;

namespace QuadeLio.IO
{
	// Type mapping InputStream -> System.IO.Stream

	class JInputStreamAdapter : System.IO.Stream
	{
		private readonly java.io.InputStream javaInputStream;
		
		public JInputStreamAdapter(java.io.InputStream inStream)
		{
			this.javaInputStream = inStream;
		}
		
		public override int Read(byte[] buffer, int offset, int length)
		{
			int res = javaInputStream.read(buffer, offset, length);
			// Java marks end of stream with -1 while a .NET Stream returns 0, so -1 is translated;
			// callers keep reading until they get 0.
			return (res == -1) ? 0 : res;
		}
		
		public override void  Write(byte[] buffer, int offset, int length)
		{
			throw new System.NotSupportedException("Can't write a read-only Stream");
		}
		
		public override void  Close()
		{
			javaInputStream.close();
		}

		public override void Flush()
		{
			// Nothing is buffered for writing, so there is nothing to flush.
		}
		
		public override long Seek(long position, System.IO.SeekOrigin origin)
		{
			throw new System.NotSupportedException("Can't seek");
		}
		
		public override void SetLength(long length)
		{
			throw new System.NotSupportedException("Can't set length");
		}

		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}

		public override long Length
		{
			get
			{
				// Returns -1 rather than throwing, since no length is known for the wrapped
				// stream.
				return -1;
			}
		}

		public override long Position
		{
			get
			{
				throw new System.NotSupportedException("No position");
			}
			set
			{
				throw new System.NotSupportedException("Cannot set position");
			}
		}
	}
}
