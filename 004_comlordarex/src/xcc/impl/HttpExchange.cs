using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using com.lordarex.http;
using com.lordarex.io;
using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.impl.handlers;

namespace com.lordarex.xcc.impl
{
	// One request and its reply on a TCP connection of its own (the server closes it after the reply).
	// The request is written with HttpHeaders; the reply's body is read through LengthLimitedInputStream,
	// and a multipart body is split into its parts by BMBoundaryPartSplitter.
	internal sealed class HttpExchange
	{
		private readonly TcpClient tcp = new TcpClient();
		private readonly HttpHeaders reply = new HttpHeaders();
		private readonly java.io.InputStream body;
		private readonly BMBoundaryPartSplitter splitter;
		// The body of the part nextPart() stepped into.
		internal PartInput part;

		// Sends the request; throws ServerConnectionException when the server cannot be reached,
		// RequestPermissionException on 401 and an XQueryException (or RequestServerException) on other errors.
		internal HttpExchange(string host, int port, UserCredentials credentials, Request request, string method,
			string target, string contentType, byte[] content, RequestOptions options)
		{
			try
			{
				tcp.Connect(host, port);
			}
			catch (SocketException e)
			{
				tcp.Dispose();
				throw new ServerConnectionException("Cannot connect to " + host + ":" + port + ": " + e.Message, request, e);
			}
			try
			{
				NetworkStream stream = tcp.GetStream();
				if (options.getTimeoutMillis() > 0)
					stream.ReadTimeout = stream.WriteTimeout = options.getTimeoutMillis();
				HttpHeaders headers = new HttpHeaders();
				headers.setRequestValues(method, target, "HTTP/1.1");
				headers.setHeader("Host", host + ":" + port);
				headers.setHeader("Authorization", credentials.toHttpBasicAuth());
				headers.setHeader("Content-Type", contentType);
				headers.setHeader("Content-Length", content.Length.ToString(CultureInfo.InvariantCulture));
				headers.setHeader("Connection", "close");
				java.io.OutputStream output = new StreamOutput(stream);
				headers.writeHeaders(output);
				output.write(content);
				java.io.InputStream input = new StreamInput(new BufferedStream(stream));
				reply.parseResponseHeaders(input);
				body = new LengthLimitedInputStream(input, reply.getContentLength());
				string boundary = reply.getContentTypeField("boundary");
				if (reply.getResponseCode() == 200 && boundary != null)
					splitter = new BMBoundaryPartSplitter(body, Encoding.ASCII.GetBytes(boundary), options.getResultBufferSize());
			}
			catch (java.io.IOException e)
			{
				close();
				throw new ServerConnectionException("Connection to " + host + ":" + port + " failed: " + e.getMessage(), request, e);
			}
			if (reply.getResponseCode() == 401)
			{
				close();
				throw new RequestPermissionException("Authentication failed", request, credentials.getUserName());
			}
			if (reply.getResponseCode() != 200)
				throw error(request);
		}

		private Exception error(Request request)
		{
			string text;
			try
			{
				text = readText();
			}
			catch (java.io.IOException e)
			{
				return new ServerConnectionException(e.getMessage(), request, e);
			}
			XElement root;
			try
			{
				root = XElement.Parse(text);
			}
			catch (System.Xml.XmlException)
			{
				return new RequestServerException(reply.getResponseLine() + " " + text, request, null);
			}
			List<string> data = new List<string>();
			foreach (XElement datum in root.Elements("data").Elements("datum"))
				data.Add(datum.Value);
			List<XQueryStackFrame> stack = new List<XQueryStackFrame>();
			foreach (XElement frame in root.Elements("stack").Elements("frame"))
			{
				int line;
				int.TryParse((string)frame.Element("line"), NumberStyles.Integer, CultureInfo.InvariantCulture, out line);
				stack.Add(new XQueryStackFrame((string)frame.Element("uri"), line, (string)frame.Element("operation")));
			}
			return new XQueryException((string)root.Element("message"), request, (string)root.Element("code"),
				(string)root.Element("name"), (string)root.Element("xquery-version"), (string)root.Element("format-string"),
				(string)root.Element("retryable") == "true", data.ToArray(), stack.ToArray());
		}

		// The whole body as UTF-8 text (metadata and error replies); closes the connection.
		internal string readText()
		{
			try
			{
				return Encoding.UTF8.GetString(StreamInput.readAll(body));
			}
			finally
			{
				close();
			}
		}

		// Whether another part follows; the current part's unread bytes are skipped and it can no longer be read.
		internal bool hasMore()
		{
			if (part != null)
				part.done = true;
			return splitter != null && splitter.hasNext();
		}

		// Steps into the next part and returns its type (the X-Type header), or null after the last part.
		internal string nextPart()
		{
			if (!hasMore())
				return null;
			splitter.next();
			part = new PartInput(splitter);
			HttpHeaders headers = new HttpHeaders();
			headers.parsePlainHeaders(part);
			return headers.getHeader("x-type");
		}

		internal void close()
		{
			tcp.Close();
		}
	}
}
