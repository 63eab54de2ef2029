/*
 * Carries the summary for the Exceptions namespace; the private constructor prevents instances.
 */
namespace QuadeLio.Exceptions
{
	/// <summary> Exceptions related to XCC.</summary>
	internal class NamespaceDoc
	{
		private NamespaceDoc()
		{
		}
	}
}
