using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.lordarex.http;
using com.lordarex.io;
using Xunit;

namespace Backend.Tests
{
	public class HttpTests
	{
		// A stream that hands out at most `chunk` bytes per read, as a socket may.
		sealed class ChunkedStream : java.io.InputStream
		{
			readonly byte[] data;
			readonly int chunk;
			internal int Pos;

			public ChunkedStream(byte[] data, int chunk)
			{
				this.data = data;
				this.chunk = chunk;
			}

			public override int read() => Pos < data.Length ? data[Pos++] : -1;

			public override int read(byte[] b, int off, int len)
			{
				if (Pos >= data.Length)
					return -1;
				int n = Math.Min(Math.Min(len, chunk), data.Length - Pos);
				Array.Copy(data, Pos, b, off, n);
				Pos += n;
				return n;
			}
		}

		// The current part of a splitter as an InputStream, as the client reads part headers.
		sealed class PartStream : java.io.InputStream
		{
			readonly MultipartSplitter splitter;

			public PartStream(MultipartSplitter splitter) => this.splitter = splitter;

			public override int read()
			{
				byte[] b = new byte[1];
				return splitter.read(b, 0, 1) == -1 ? -1 : b[0];
			}

			public override int read(byte[] b, int off, int len) => splitter.read(b, off, len);
		}

		sealed class Sink : java.io.OutputStream
		{
			internal readonly MemoryStream Bytes = new MemoryStream();

			public override void write(int b) => Bytes.WriteByte((byte)b);
		}

		static byte[] Ascii(string s) => Encoding.ASCII.GetBytes(s);

		static byte[] Multipart(string boundary, params byte[][] parts)
		{
			var body = new MemoryStream();
			foreach (byte[] part in parts)
			{
				body.Write(Ascii("\n--" + boundary + "\n"));
				body.Write(part);
			}
			body.Write(Ascii("\n--" + boundary + "--\n"));
			return body.ToArray();
		}

		static byte[] ReadPart(MultipartSplitter splitter)
		{
			var part = new MemoryStream();
			byte[] buf = new byte[700];
			int n;
			while ((n = splitter.read(buf, 0, buf.Length)) != -1)
				part.Write(buf, 0, n);
			return part.ToArray();
		}

		static List<byte[]> Split(byte[] body, int chunk, int bufSize)
		{
			var splitter = new BMBoundaryPartSplitter(new ChunkedStream(body, chunk), Ascii("B"), bufSize);
			var parts = new List<byte[]>();
			while (splitter.hasNext())
			{
				splitter.next();
				parts.Add(ReadPart(splitter));
			}
			return parts;
		}

		static byte[] Bytes(int length, int seed) =>
			Enumerable.Range(0, length).Select(i => (byte)((i * 31 + seed) % 251)).ToArray();

		[Fact]
		public void ReadsAMultipartResponseAsTheClientDoes()
		{
			byte[] body = Multipart("xyz", Ascii("X-Type: xs:integer\n\n42"), Ascii("X-Type: element\nX-URI: /a.xml\n\n<a/>"));
			byte[] head = Ascii("HTTP/1.1 200 OK fine\r\nContent-Type: multipart/mixed; boundary=xyz\r\nContent-Length: "
				+ body.Length + "\r\nX-Note: a: b\r\n\r\n");
			var socket = new ChunkedStream(head.Concat(body).Concat(Ascii("NEXT")).ToArray(), 5);

			var headers = new HttpHeaders();
			headers.parseResponseHeaders(socket);
			Assert.Equal(200, headers.getResponseCode());
			Assert.Equal("OK fine", headers.getResponseMessage());
			Assert.Equal("multipart/mixed", headers.getContentType());
			Assert.Equal("xyz", headers.getContentTypeField("boundary"));
			Assert.Equal(body.Length, headers.getContentLength());
			Assert.Equal("a: b", headers.getHeader("x-note"));

			var limited = new LengthLimitedInputStream(socket, headers.getContentLength());
			var splitter = new BMBoundaryPartSplitter(limited, Ascii(headers.getContentTypeField("boundary")), 0);
			var items = new List<string>();
			while (splitter.hasNext())
			{
				splitter.next();
				var part = new HttpHeaders();
				part.parsePlainHeaders(new PartStream(splitter));
				items.Add(part.getHeader("x-type") + "|" + part.getHeader("x-uri") + "|" + Encoding.UTF8.GetString(ReadPart(splitter)));
			}
			Assert.Equal(new[] { "xs:integer||42", "element|/a.xml|<a/>" }, items);
			Assert.Equal(head.Length + body.Length, socket.Pos);
		}

		[Fact]
		public void WritesTheRequestHeaderBlock()
		{
			var headers = new HttpHeaders();
			headers.setRequestValues("POST", "/eval", "HTTP/1.1");
			headers.setHeader("Host", "localhost:8010");
			headers.setHeader("Content-Length", "5");
			var sink = new Sink();
			headers.writeHeaders(sink);
			Assert.Equal("POST /eval HTTP/1.1\r\nHost: localhost:8010\r\nContent-Length: 5\r\n\r\n", Encoding.UTF8.GetString(sink.Bytes.ToArray()));
		}

		[Theory]
		[InlineData("FOO/1.1 200 OK\r\n\r\n")]
		[InlineData("HTTP/1.1\r\n\r\n")]
		[InlineData("HTTP/1.1 2x0 OK\r\n\r\n")]
		[InlineData("HTTP/1.1 200 OK\r\nNoColonHere\r\n\r\n")]
		[InlineData("HTTP/1.1 200 OK\r\nContent-Length: 3\r\n")]
		[InlineData("HTTP/1.1 20")]
		public void RefusesMalformedResponseHeaders(string response)
		{
			Assert.Throws<java.io.IOException>(() => new HttpHeaders().parseResponseHeaders(new ChunkedStream(Ascii(response), 64)));
		}

		[Fact]
		public void SplitsPartsByteForByteWhereverBoundariesFallAcrossReads()
		{
			// Part one's length moves the next boundary across the end of the first 2048-byte buffer fill.
			for (int first = 2036; first <= 2048; first++)
			{
				byte[][] parts = { Bytes(first, 1), Bytes(5000, 2), new byte[0], Ascii("x") };
				List<byte[]> got = Split(Multipart("B", parts), 7, 2048);
				Assert.Equal(parts.Length, got.Count);
				for (int i = 0; i < parts.Length; i++)
					Assert.True(parts[i].SequenceEqual(got[i]), "part " + i + " with first part of " + first);
			}
			Assert.Empty(Split(Multipart("B"), 3, 0));
		}

		[Fact]
		public void FailsOnABodyCutShort()
		{
			byte[] body = Multipart("B", Bytes(3000, 3));
			byte[] cut = body.Take(body.Length - 4).ToArray();
			var reading = new BMBoundaryPartSplitter(new ChunkedStream(cut, 7), Ascii("B"), 2048);
			reading.next();
			Assert.Throws<java.io.IOException>(() => ReadPart(reading));
			// Stepping over a part left unread, as a streaming result may, meets the cut too.
			var skipping = new BMBoundaryPartSplitter(new ChunkedStream(cut, 7), Ascii("B"), 2048);
			skipping.next();
			Assert.Throws<java.io.IOException>(() => skipping.hasNext());
		}

		[Fact]
		public void LengthLimitedStreamStopsAtItsLimit()
		{
			var inner = new ChunkedStream(Bytes(10, 4), 100);
			var limited = new LengthLimitedInputStream(inner, 6);
			byte[] buf = new byte[10];
			Assert.Equal(2, limited.read(buf, 0, 2));
			Assert.Equal(Bytes(10, 4)[2], limited.read());
			Assert.Equal(3, limited.read(buf));
			Assert.Equal(-1, limited.read(buf));
			Assert.Equal(-1, limited.read());
			Assert.Equal(6, inner.Pos);

			var drained = new LengthLimitedInputStream(inner = new ChunkedStream(Bytes(10, 4), 3), 8);
			drained.read();
			Assert.Equal(7L, drained.skip(long.MaxValue));
			Assert.Equal(8, inner.Pos);
		}
	}
}
