// Stand-in for IKVM's IKVM.Attributes: the markers IKVM's compiler leaves on the decompiled 004 classes.
using System;

namespace IKVM.Attributes
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class LineNumberTableAttribute : Attribute
	{
		/// <summary>
		/// These drop their argument, which IKVM's attribute keeps for line numbers.
		/// </summary>
		public LineNumberTableAttribute(byte[] table) { }
		public LineNumberTableAttribute(ushort lineNo) { }
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ThrowsAttribute : Attribute
	{
		public ThrowsAttribute(string[] classes) { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
	public sealed class SignatureAttribute : Attribute
	{
		public SignatureAttribute(string signature) { }
	}
}
