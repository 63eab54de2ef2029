/*
 * Library configuration error, built from the matching Java exception through the base class.
 */
using System;

namespace QuadeLio.Exceptions
{
	[Serializable]
	public class XccConfigException : XccException
	{
		internal XccConfigException(com.lordarex.xcc.exceptions.XccConfigException e):
		base(e) 
		{
		}
	}
}
