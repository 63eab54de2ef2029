using System.IO;
using com.lordarex.http;

namespace com.lordarex.xcc.impl.handlers
{
	// A .NET stream as a java.io.InputStream (the socket, or bytes held in memory).
	internal sealed class StreamInput : java.io.InputStream
	{
		private readonly Stream stream;

		public StreamInput(Stream stream)
		{
			this.stream = stream;
		}

		public override int read()
		{
			try
			{
				return stream.ReadByte();
			}
			catch (IOException e)
			{
				throw new java.io.IOException(e.Message, e);
			}
		}

		public override int read(byte[] b, int off, int len)
		{
			if (len == 0)
				return 0;
			try
			{
				int n = stream.Read(b, off, len);
				return n == 0 ? -1 : n;
			}
			catch (IOException e)
			{
				throw new java.io.IOException(e.Message, e);
			}
		}

		public override void close()
		{
			stream.Dispose();
		}

		// Reads the stream to its end and closes it.
		public static byte[] readAll(java.io.InputStream input)
		{
			MemoryStream bytes = new MemoryStream();
			byte[] buffer = new byte[8192];
			int n;
			while ((n = input.read(buffer)) != -1)
				bytes.Write(buffer, 0, n);
			input.close();
			return bytes.ToArray();
		}
	}

	// A .NET stream as a java.io.OutputStream (the socket).
	internal sealed class StreamOutput : java.io.OutputStream
	{
		private readonly Stream stream;

		public StreamOutput(Stream stream)
		{
			this.stream = stream;
		}

		public override void write(int b)
		{
			write(new byte[] { (byte)b });
		}

		public override void write(byte[] b)
		{
			try
			{
				stream.Write(b, 0, b.Length);
			}
			catch (IOException e)
			{
				throw new java.io.IOException(e.Message, e);
			}
		}
	}

	// The body of the current part of a multipart reply. Once the reader moves on to the next part,
	// it is done and refuses to read, rather than hand out the next part's bytes.
	internal sealed class PartInput : java.io.InputStream
	{
		private readonly BMBoundaryPartSplitter splitter;
		internal bool done;

		public PartInput(BMBoundaryPartSplitter splitter)
		{
			this.splitter = splitter;
		}

		public override int read()
		{
			byte[] b = new byte[1];
			return read(b, 0, 1) == -1 ? -1 : b[0];
		}

		public override int read(byte[] b, int off, int len)
		{
			if (done)
				throw new java.io.IOException("The result sequence has moved past this item");
			return len == 0 ? 0 : splitter.read(b, off, len);
		}
	}

	// Text as a java.io.Reader.
	internal sealed class CharsReader : java.io.Reader
	{
		private readonly string text;
		private int pos;

		public CharsReader(string text)
		{
			this.text = text;
		}

		public override int read(char[] cbuf, int off, int len)
		{
			if (len == 0)
				return 0;
			if (pos == text.Length)
				return -1;
			int n = System.Math.Min(len, text.Length - pos);
			text.CopyTo(pos, cbuf, off, n);
			pos += n;
			return n;
		}

		public override void close()
		{
		}
	}
}
