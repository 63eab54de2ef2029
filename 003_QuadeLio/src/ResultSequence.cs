namespace QuadeLio
{
    using System;
    using System.Collections;
    using QuadeLio.Types;
    using java.util;
    using com.lordarex.xcc;

    /// <summary>
    /// A sequence of items.
    /// 
    /// <para>
    /// Result sequences are returned by the submission of request to a session. For
    /// performance reasons, the result sequence is unrealized and provides forward
    /// only navigation through the item/value data. <see cref="ToArray()"/> and certain other methods can invoke the realization of a
    /// result sequence.
    /// </para>
    /// 
    /// <para>
    /// Remote evaluation of the request passed to the session and the transmission
    /// of the results to this API occur concurrently to allow maximum network throughput.
    /// As dictated by the underlying implementation, the requested result data may
    /// reside on the host running this API or on the remote host, and the data may
    /// be fetched in steps as required to fullfil client calls to #next().
    /// </para>
    /// </summary>
    /// <version>	2.0, 06/26/2007
    /// </version>
    /// <since>		2.0
    /// </since>
    public interface ResultSequence : XdmSequence
    {
        /// <summary>
        /// Returns true if only cached result items are fetchable.
        /// </summary>
        /// <see cref="HasNext"/>
        /// <returns>
        /// true if only cached result items are fetchable; it may contain fetchable items.
        /// </returns>
        bool Cached { get; }

        /// <summary>
        /// Returns the 'closed' state of this instance. Any other methods called on
        /// a closed instance should throw IllegalStateException.
        /// </summary>
        /// <returns>
        /// true if this instance has been closed; false otherwise.
        /// </returns>
        /// <see cref="Close()"/>
        bool Closed { get; }

        /// <summary>
        /// Returns the number of items in this sequence.
        /// 
        /// <para>
        /// Invokes result sequence realization and evaluates <see cref="XdmSequence.Size()"/> on
        /// the underlying XdmSequence source.
        /// </para>
        /// </summary>
        /// <returns> int size of this sequence; -1 if the size is unknown due to
        /// limits imposed on the client or the server. </returns>
        int Size();

        /// <summary>
        /// Ensures that all remaining items in this result squence are cached and closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Returns whether the sequence has more items.
        /// </summary>
        /// <returns>true if the sequence has another result item; false otherwise.</returns>
        /// <see cref="Next"/>
        bool HasNext();

        /// <summary>
        /// Returns this result sequence next item to the caller.
        /// </summary>
        /// <returns> the next ResultItem in this result sequence.</returns>
        /// <exception cref="NoSuchElementException"> if there are no further items to return.</exception>
        /// <see cref="HasNext()"/>
        ResultItem Next();

        /// <summary>
        /// Returns current result item to the caller.
        /// <para>This method may be called repeatedly; it's position is not moved.
        /// This method can also be called after next(); to retrieve the current
        /// item again. Each time this method is called, it returns the same item (the current one).
        ///</para>
        /// </summary>
        /// <return> the current ResultItem
        /// </return>
        /// <exception cref="NoSuchElementException"> if there are no more items to return, Empty or Closed.</exception>
        /// <see cref="Next">
        /// </see>
        /// <see cref="HasNext">
        /// </see>
        ResultItem Current { get; }

        /// <summary>
        /// Returns a single result item from the result sequence.
        /// </summary>
        /// <param name="index">index of the item in this result sequence. 
        /// <par>
        /// The index is the same as that provided via #next()
        /// </par> 
        /// and the
        /// other result item methods (e.g. ResultItem#getIndex()).
        /// </param>
        /// <returns>single result item at the requested index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">if index is out of the range of results.</exception>
        /// <exception cref="InvalidOperationException">if this result sequence is empty or closed.</exception>
        ResultItem ResultItemAt(int index);

        /// <summary>
        /// Returns a single result item from the result sequence.
        /// 
        /// <para>
        /// Note, <see cref="ResultItem"/> instances returned by this call are not linked to
        /// the larger result sequence. For example, there are no implications if
        /// ResultItem#cache is called on them, nor is there any impact of #close()
        /// is called on the parent result sequence.
        /// </para>
        /// </summary>
        /// <param name="index">index of the item in this result sequence. The index is
        /// the same as that provided via <see cref="Next"/> and the other
        /// result item methods (e.g. <see cref="ResultItem.Index"/>).</param>
        /// <returns>single result item at the requested index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">if index is out range of the result set.</exception>
        /// <exception cref="InvalidOperationException">if this result sequence is empty or closed</exception>
        XdmItem ItemAt(int index);

        /// <summary>
        /// Reposition this instance to the state at its construction.
        /// 
        /// <para>
        /// Calling this method on a closed result sequence ( #isClosed() == true )
        /// is an error. Calling this method on an unrealized value may cause XCC to
        /// cache the content before resetting the cursor. Calling reset on a partially
        /// realized sequence should reinstantiate the result sequence by calling close
        /// on the parent result sequence and resubmitting the query associated with this
        /// sequence. (This latter case is not currently supported.)
        /// </para>
        /// </summary>
        /// <exception cref="InvalidOperationException">If Sequence is closed</exception>
        void Reset();

        /// <summary>
        /// Returns an iterator over the results. The iterator returned is the same
        /// instance as the result sequence itself.
        /// 
        /// </summary>
        /// <see cref="System.Collections.IEnumerator">
        /// </see>
        IEnumerator GetEnumerator();

        /// <summary>
        /// Indicates this sequence should be cached, caches a copy, and returns a reference to the copy.
        /// </summary>
        ResultSequence ToCached();

        ResultItem[] ToResultItemArray();

        /// <summary>
        /// Returns a result sequence containing the results from the indicated channel.
        /// <para>By default, the calling client submits a query as an ordinary request and not as a request
        /// suitable for use in a diagnostic xccr channel. In such as case the returned result sequence will
        /// contain no ResultItem instances ( #size() == 0 ). This method returns the
        /// result sequence associated with the specied channel, no channel contains
        /// generic result data such as that retrieved by use as an ordinary request.
        /// </para>
        /// <para>
        /// This result sequence is closed and each result item is cached.
        /// </para>
        /// </summary>
        /// <param name="channel">channel</param>
        /// <returns> result sequence containing the results from the indicated channel; 
        /// non-null. Note that even if there are no results, a non-null value is returned</returns>
        ResultSequence GetChannel(ResultChannelName.Name channel);

        string ToString();
    }
}
