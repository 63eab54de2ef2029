/*
 * Passes reads through to a wrapped InputStream until a fixed number of bytes has been read or
 * skipped, then reports end of stream. readCount adds up every byte that is read or skipped.
 * checkLimit latches limitReached once the count equals the limit, and later reads return -1
 * without touching the wrapped stream. close also sets that flag before closing the wrapped
 * stream.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.io;
using java.lang;

namespace com.lordarex.io
{
	public class LengthLimitedInputStream : java.io.InputStream
	{
		private bool limitReached;

		private long readCount;

		private InputStream stream;

		private long limit;

		[LineNumberTable(new byte[]
		{
			159,
			170,
			232,
			60,
			135,
			168,
			103,
			125
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LengthLimitedInputStream(InputStream stream, long limit)
		{
			limitReached = false;
			readCount = 0L;
			this.stream = stream;
			// A negative limit means no limit; a limit of zero makes the first read return -1.
			this.limit = ((limit >= 0) ? limit : long.MaxValue);
		}

		/// <summary>
		/// Once set, limitReached is never cleared.
		/// </summary>
		private bool checkLimit()
		{
			if (limitReached)
			{
				return true;
			}
			if (readCount == limit)
			{
				limitReached = true;
			}
			return limitReached;
		}

		[LineNumberTable(new byte[]
		{
			41,
			142,
			103
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void advanceReadCount(long incr)
		{
			readCount += incr;
			checkLimit();
		}

		[LineNumberTable(97)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private long maxReadable(long desired)
		{
			// E.g. limit 100, readCount 90 and desired 64 give 10.
			return java.lang.Math.min(desired, limit - readCount);
		}

		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[LineNumberTable(new byte[]
		{
			0,
			107,
			162,
			106,
			143,
			103,
			162,
			136
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int read(byte[] buffer, int off, int len)
		{
			if (checkLimit())
			{
				return -1;
			}
			// The result fits in an int because it never exceeds len.
			int desired = (int)maxReadable(len);
			int count = stream.read(buffer, off, desired);
			// A count of zero or -1 from the wrapped stream is passed back without changing
			// readCount.
			if (count <= 0)
			{
				return count;
			}
			advanceReadCount(count);
			return count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			177,
			107,
			162,
			140,
			103,
			168
		})]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		public override int read()
		{
			if (checkLimit())
			{
				return -1;
			}
			int value = stream.read();
			if (value != -1)
			{
				advanceReadCount(1L);
			}
			return value;
		}

		[LineNumberTable(68)]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int read(byte[] buffer)
		{
			return read(buffer, 0, buffer.Length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			23,
			135,
			107
		})]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		public override void close()
		{
			limitReached = true;
			stream.close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			30,
			104,
			136,
			135
		})]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		public override long skip(long n)
		{
			// A skip is capped by the bytes left before the limit, and the bytes actually skipped
			// count toward the limit like bytes read.
			long allowed = maxReadable(n);
			long skipped = stream.skip(allowed);
			advanceReadCount(skipped);
			return skipped;
		}
	}
}
