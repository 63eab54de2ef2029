/*
 * Walks an XdmSequence by position over the array taken from it when the enumerator is built. It
 * follows the IEnumerator contract: start before the first item, advance with MoveNext, then read
 * with Current.
 */
using System.Collections;

using QuadeLio.Impl;

namespace QuadeLio.Types
{
	/// <summary> Mapped as the net.Enumerator interface.</summary>
	internal class XdmSeqEnumerator : IEnumerator
	{
	    private readonly XdmItem[] items;
	    private int index;

		public XdmSeqEnumerator(XdmSequence seq) 
	    {
			items = seq.ToArray();
			index = -1;
	    }
	    public bool MoveNext() 
	    {
			// The index stops growing at items.Length, so with two items the calls to MoveNext
			// return true, true, false, false.
			if (index < items.Length) index++;
			return (index != items.Length);
			}
		public void  Reset() 
	    {
			index = -1;
	    }
	    public object Current
	    {
			get
			{
				if ((index == -1) || (index == items.Length))
					throw new System.InvalidOperationException("Enumerator is not positioned at an element.");
					return items[index];
			}
	    }
	}
}
