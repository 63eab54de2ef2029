/*
 * The other half of SessionImpl: turns a Java request exception into the matching library
 * exception, the most derived Java class first. A retryable XQuery error becomes
 * RetryableXQueryException.
 */
using QuadeLio.Exceptions;

namespace QuadeLio.Impl
{
	partial class SessionImpl
	{
		private System.Exception mapRequestException(com.lordarex.xcc.exceptions.RequestException e, Request request)
		{
			if (e is com.lordarex.xcc.exceptions.RequestPermissionException)
				return new RequestPermissionException((com.lordarex.xcc.exceptions.RequestPermissionException) e, request);
			if (e is com.lordarex.xcc.exceptions.ServerConnectionException)
				return new ServerConnectionException((com.lordarex.xcc.exceptions.ServerConnectionException) e, request);
			if (e is com.lordarex.xcc.exceptions.XQueryException)
			{
				com.lordarex.xcc.exceptions.XQueryException xe = (com.lordarex.xcc.exceptions.XQueryException) e;
				if (xe.isRetryable())
					return new RetryableXQueryException(xe, request);
				return new XQueryException(xe, request);
			}
			if (e is com.lordarex.xcc.exceptions.RequestServerException)
				return new RequestServerException((com.lordarex.xcc.exceptions.RequestServerException) e, request);
			return new RequestException(e, request);
		}
	}
}
