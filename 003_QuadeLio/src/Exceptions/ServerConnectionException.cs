/*
 * Wraps a server connection failure from the underlying library, together with the request being
 * submitted, as a RequestException subtype.
 */
using System;
using java.lang;
using com.lordarex.xcc.exceptions;
using QuadeLio.Exceptions ;


namespace QuadeLio.Exceptions
{

	[Serializable]
	public class ServerConnectionException : RequestException
	{
		internal ServerConnectionException(com.lordarex.xcc.exceptions.ServerConnectionException e, Request request) : base(e, request)
		{ }
	}

} // QuadeLio.Exceptions namespace
