// Stand-in for IKVM's Java class library: the java.io types and members this project's code calls.
namespace java.io
{
	public abstract class InputStream
	{
		public abstract int read();

		public virtual int read(byte[] b)
		{
			return read(b, 0, b.Length);
		}

		public abstract int read(byte[] b, int off, int len);

		// Java's default: reads and discards up to n bytes, returns the number skipped.
		public virtual long skip(long n)
		{
			long remaining = n;
			byte[] buffer = new byte[(int)System.Math.Min(2048, System.Math.Max(n, 0))];
			while (remaining > 0)
			{
				int nr = read(buffer, 0, (int)System.Math.Min(buffer.Length, remaining));
				if (nr < 0)
					break;
				remaining -= nr;
			}
			return n - remaining;
		}

		public virtual void close()
		{
		}
	}

	public abstract class OutputStream
	{
		public abstract void write(int b);

		public virtual void write(byte[] b)
		{
			foreach (byte x in b)
				write(x);
		}
	}

	public abstract class Reader
	{
		public abstract int read(char[] cbuf, int off, int len);

		public virtual int read(char[] cbuf)
		{
			return read(cbuf, 0, cbuf.Length);
		}

		public abstract void close();
	}

	public class IOException : java.lang.Exception
	{
		public IOException(string message) : base(message) { }
		public IOException(string message, System.Exception cause) : base(message, cause) { }
	}
}
