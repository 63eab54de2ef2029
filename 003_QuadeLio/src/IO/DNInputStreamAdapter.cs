using System;

namespace QuadeLio.IO
{
	// Type mapping System.IO.Stream -> InputStream, the mirror of JInputStreamAdapter

	class DNInputStreamAdapter : java.io.InputStream
	{
		private readonly System.IO.Stream dotNetStream;

		public DNInputStreamAdapter(System.IO.Stream stream)
		{
			this.dotNetStream = stream;
		}

		public override int read()
		{
			return dotNetStream.ReadByte();
		}

		public override int read(byte[] buffer, int offset, int length)
		{
			if (length == 0)
				return 0;
			int res = dotNetStream.Read(buffer, offset, length);
			return (res == 0) ? -1 : res;
		}

		public override void close()
		{
			dotNetStream.Close();
		}
	}
}
