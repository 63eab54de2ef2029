/*
 * Wraps a Java xs:boolean and reads its lexical form ("true", "false", "1" or "0").
 */
namespace QuadeLio.Types
{
	internal class XSBooleanImpl : XdmAtomicImpl, XSBoolean
	{
		private com.lordarex.xcc.types.XSBoolean value;

		internal XSBooleanImpl(com.lordarex.xcc.types.XSBoolean value) : base(value)
		{
			this.value = value;
		}

		public bool AsBoolean()
		{
			return System.Xml.XmlConvert.ToBoolean(value.asString());
		}
	}
}
