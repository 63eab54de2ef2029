/*
 * Marks a query failure from the underlying library as retryable, handing the wrapped exception
 * and its request to XQueryException.
 */
using System;
using java.lang;
using com.lordarex.xcc.exceptions;
using QuadeLio.Exceptions ;

namespace QuadeLio.Exceptions
{
	[Serializable]
	public class RetryableXQueryException : XQueryException
	{
		internal RetryableXQueryException(com.lordarex.xcc.exceptions.XQueryException e, Request request)
			: base(e, request)
		{ }
	}
}
