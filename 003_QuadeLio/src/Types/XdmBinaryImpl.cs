/*
 * Binary document node wrapper. It returns the bytes from the Java node and rethrows any failure
 * through ExceptionMapper as a library exception.
 */
using System;
using System.Xml;

using QuadeLio.Exceptions;

namespace QuadeLio.Types
{
	/// <summary> Type for binary data such as PDF and Word files.</summary>
	internal class XdmBinaryImpl : XdmNodeImpl, XdmBinary
	{
	    /// <summary>
	    /// Kept under the binary type so AsBinaryData can call it without a cast; the base holds
	    /// the same object as a plain node.
	    /// </summary>
	    private readonly com.lordarex.xcc.types.XdmBinary node;

	    internal XdmBinaryImpl(com.lordarex.xcc.types.XdmBinary node)
			:base(node) 
	    {
		    this.node = node;
	    }

		public byte[] AsBinaryData()
		{
			try 
			{
				return node.asBinaryData();
			} 
			catch (Exception e) 
			{
				throw ExceptionMapper.MapException( e);
			}
		}

		public override XmlNode AsXmlNode()
		{
			try
			{
				node.asW3cNode();
				return null;
			}
			catch (Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
		}
	
		internal com.lordarex.xcc.types.XdmNode JavaObject
		{
			get
			{
				return node;
			}
		}
	}
}
