/*
 * Wraps a Java xs:hexBinary value and returns the byte array that the Java client gives for it.
 */
namespace QuadeLio.Types
{
	internal class XSHexBinaryImpl : XdmAtomicImpl, XSHexBinary
	{
		private com.lordarex.xcc.types.XSHexBinary binary;

		internal XSHexBinaryImpl(com.lordarex.xcc.types.XSHexBinary binary):base(binary)
		{
			this.binary = binary;
		}
	
		public byte[] AsBinaryData()
		{
			return binary.asBinaryData();
		}
	}
}
