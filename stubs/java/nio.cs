// Stand-in for IKVM's Java class library: java.nio.Buffer and ByteBuffer as this project's code calls them.
namespace java.nio
{
	public abstract class Buffer
	{
		internal int pos;
		internal int lim;
		internal int cap;

		public int position()
		{
			return pos;
		}

		public Buffer position(int newPosition)
		{
			if (newPosition < 0 || newPosition > lim)
				throw new java.lang.IllegalArgumentException("newPosition > limit: (" + newPosition + " > " + lim + ")");
			pos = newPosition;
			return this;
		}

		public int limit()
		{
			return lim;
		}

		public Buffer limit(int newLimit)
		{
			if (newLimit < 0 || newLimit > cap)
				throw new java.lang.IllegalArgumentException("newLimit > capacity: (" + newLimit + " > " + cap + ")");
			lim = newLimit;
			if (pos > lim)
				pos = lim;
			return this;
		}

		public Buffer flip()
		{
			lim = pos;
			pos = 0;
			return this;
		}

		public int remaining()
		{
			return lim - pos;
		}

		public bool hasRemaining()
		{
			return pos < lim;
		}
	}

	public class ByteBuffer : Buffer
	{
		private readonly byte[] hb;

		private ByteBuffer(byte[] array)
		{
			hb = array;
			cap = lim = array.Length;
		}

		// Shares the array: writes to it show in the buffer and back.
		public static ByteBuffer wrap(byte[] array)
		{
			return new ByteBuffer(array);
		}

		public ByteBuffer compact()
		{
			int n = remaining();
			System.Array.Copy(hb, pos, hb, 0, n);
			pos = n;
			lim = cap;
			return this;
		}

		public ByteBuffer get(byte[] dst, int offset, int length)
		{
			// Java throws BufferUnderflowException here, but this stub throws .NET's
			// InvalidOperationException with that name as its message.
			if (length > remaining())
				throw new System.InvalidOperationException("BufferUnderflowException");
			System.Array.Copy(hb, pos, dst, offset, length);
			pos += length;
			return this;
		}
	}
}
