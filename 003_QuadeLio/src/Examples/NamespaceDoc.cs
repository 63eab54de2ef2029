/*
 * Holds the summary text for the Examples namespace; the private constructor blocks instances.
 */
namespace QuadeLio.Examples
{
	
	/// <summary> Examples demonstrating use of XCC.</summary>
	internal class NamespaceDoc
	{
		private NamespaceDoc()
		{
		}
	}
}
