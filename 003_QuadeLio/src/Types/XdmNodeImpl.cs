/*
 * Abstract base for node items. It keeps the Java node for library code and leaves the conversion
 * to a System.Xml node to each subclass.
 */
using System.Xml;

namespace QuadeLio.Types
{
    /// <summary> Type for XML fragments. </summary>
	internal abstract class XdmNodeImpl:XdmItemImpl, XdmNode
	{
	    private readonly com.lordarex.xcc.types.XdmNode node;
	
		public abstract XmlNode AsXmlNode();
		
		internal XdmNodeImpl(com.lordarex.xcc.types.XdmNode node):base(node) 
		{
			this.node = node;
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
