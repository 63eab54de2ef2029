/*
 * Raised in place of the Java unimplemented-feature exception. It copies the Java message and
 * keeps the Java exception as its inner exception. RequestImpl throws it when setting a variable
 * fails this way.
 */
using System;

namespace QuadeLio.Exceptions
{
	/// <summary> The Unimplemented Features Exception is thrown when trying to 
	/// make use of a particular XQuery implementation specific
	/// extension (which XCC currently does not support).
	/// <p></p>
	/// <b>It should not normally be thrown, but is here for completeness.</b>
	/// </summary>
	[Serializable()]
	public class UnimplementedFeatureException : SystemException
	{
		internal UnimplementedFeatureException(com.lordarex.xcc.exceptions.UnimplementedFeatureException e)
			:base(e.getMessage(),e)
		{
		}
	}
}
