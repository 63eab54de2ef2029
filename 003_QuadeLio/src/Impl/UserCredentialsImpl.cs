/*
 * Wraps Java user credentials from the underlying library, passing the user name and the HTTP
 * basic authorization text straight through from the wrapped object.
 */
using com.lordarex.xcc ;
using com.lordarex.xcc.impl;
using QuadeLio.Exceptions;

namespace QuadeLio.Impl
{
	class UserCredentialsImpl : UserCredentials
	{
	
		private readonly com.lordarex.xcc.UserCredentials creds;
		
		internal UserCredentialsImpl(com.lordarex.xcc.UserCredentials creds)
		{
			this.creds = creds;
		}
		
		public string UserName
		{
			get
			{
				return creds.getUserName();
			}
		}
		
		public string ToHttpBasicAuth()
		{
			return creds.toHttpBasicAuth();
		}
	}
}
