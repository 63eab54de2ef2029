namespace QuadeLio
{
    using System;
    using QuadeLio.Types;
    using java.lang;
    using java.util;
    using com.lordarex.xcc;

    /// <summary>
    /// A <see cref="QuadeLio.Types.XdmItem"/> extension that provides the
    /// client with index and result fetchable state information about the item.
    /// </summary>
    /// <version>	2.0, 06/26/2007 </version>
    /// <since>		2.0 </since>
    public interface ResultItem : XdmItem
    {
        /// <summary>
        /// Returns the underlying XDM value directly. Changes to the data of returned
        /// value have immediate side effects on this item.
        /// This method is included for completeness only, since ResultItem
        /// extends XdmItem it is already a an XDM item.
        /// </summary>
        /// <returns> the underlying value of this item</returns>
        XdmItem Item { get; }

        /// <summary>
        /// Returns the index of this instance within the sequence of values from which
        /// it was instantiated.
        /// </summary>
        /// <value>The index.</value>
        int Index { get; }

        /// <summary>
        /// Returns <code>true</code> if this item is retreivable from the result
        /// sequence. The fetchable state of this item is determined by the initial
        /// state of this instance and the options used when the sequence from which it
        /// was instantiated was realized.
        /// 
        /// <para>The value of this method may change from true to false over time. 
        /// For example, consider an item (i) which is at the head position of the
        /// underlying result fetch buffer for a result sequence (s) realized without
        /// caching on the result items. If a call to s.next() for the next item
        /// moves i out of the result buffer, i.fetchable() will return true after that call.
        /// </para>
        /// </summary>
        /// <value><c>true</c> if fetchable; otherwise, <c>false</c>.</value>
        bool Fetchable { get; }

        /// <summary>
        /// Fetches the value for this instance and its value associated result items
        /// (this instance may be a composite value). This method ensures that the
        /// value of the instance will be retreivable. If the value is not already
        /// fetchable, (as returned by fetchable()), close is called on the
        /// associated result sequence and the query is resubmitted and bypasses the
        /// caching of results in the previously closed result sequence.
        /// </summary>
        void Cache();
    }
}
