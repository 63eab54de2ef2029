namespace QuadeLio.Spi
{
	/// <summary> A class to avoid empty directory in build being dropped from CVS</summary>
	class NamespaceDoc
	{
		private NamespaceDoc()
		{
		}
	}
}
