namespace QuadeLio.Types
{
    using System;
    using System.Collections;
    using java.lang;
    using java.util;
    using System.Collections.Generic;
    using com.lordarex.xcc.types;

    public interface XdmSequence : XdmValue
    {
        /// <returns> true if this sequence has zero items in it.</returns>
        bool Empty { get; }

        /// <summary>
        /// Returns the number of items in this sequence.
        /// </summary>
        /// <returns>size of this sequence; -1 if the size is unknown due to limits imposed on the client or the server.</returns>
        int Size();

        /// <returns>an Array of all XdmItems in this XdmSequence</returns>
        XdmItem[] ToArray();

        /// <summary>
        /// Returns a single <see cref="XdmItem"/> from the sequence.
        /// </summary>
        /// <param name="index">index of the item in this result sequence. The index is the same as that provided via next() and the other result item methods (e.g. ResultItem.getIndex()).</param>
        /// <returns>single result item at the requested index.</returns>
        /// <remarks>
        /// Note, ResultItem instances returned by this call are not linked to the larger result sequence. For example, there are no implications if ResultItem#cache is called on them, nor is there any impact of #close() is called on the parent result sequence.
        /// </remarks>
        XdmItem ItemAt(int index);

        /// <returns>An Enumerator over this sequence.</returns>
        IEnumerator GetEnumerator();

        /// <summary>
        /// Returns the string value of this sequence using the supplied string separator. 
        /// Empty XdmItems are skipped.
        /// </summary>
        /// <param name="separator">string separator</param>
        /// <returns>string sequence value.</returns>
        string AsString(string separator);

        string AsString();

        string[] AsStrings();

        string ToString();
    }
}
