namespace QuadeLio
{
    using System;
    using QuadeLio.Types;
    using System.IO;

    /// <summary>
    /// A Content object represents a document with a URI.
    /// <para>
    /// A content object must have a URI and may have document type, and options
    /// associated with how it will be inserted into a Lordarex Server Content Base.
    /// </para>
    ///<remarks>
    ///Content is typically created using instances of <see cref="com.lordarex.xcc.ContentFactory"/>.
    ///</remarks>
    /// </summary>
    public interface Content
    {
        /// <summary>
        /// Returns the URI for this content as a string.
        /// </summary>
        string Uri { get; }

        /// <summary>
        /// Returns the <see cref="com.lordarex.xcc.ContentCreateOptions"/> for the content.
        /// </summary>
        ContentCreateOptions CreateOptions { get; }

        /// <summary>
        /// Returns the rewindable state of this instance. 
        /// </summary>
        /// <returns>true if this content may be re-used; false otherwise</returns>
        bool Rewindable { get; }

        /// <summary>
        /// Returns an opened stream to the data for the content.
        /// Each call to this method invokes the factory method of an instance 
        /// of <see cref="com.lordarex.xcc.ContentSource"/> to create
        /// a new <see cref="Stream"/>. The creation semantics for the streams are defined by
        /// each <see cref="com.lordarex.xcc.ContentSource"/> impl and the source for the
        /// content. The caller is responsible for closing the stream by calling 
        /// @link Stream#close() the stream's close} method.
        /// </summary>
        /// <returns>an opened stream</returns>
        System.IO.Stream OpenDataStream();

        /// <summary>
        /// Rewnd this content. If #Rewindable returns <code>true</code>, then this
        /// method will call the underlying stream's rewind method. If 
        /// Rewindable returns<code>false</code> this method will have no effect.
        /// If the call to Stream#reset() for the stream associated with this content
        /// instance results in IOException being thrown, the content will be marked
        /// as Rewindable returning <code>true</code>
        /// afterwards.
        /// </summary>
        void Rewind();

        /// <summary>
        /// Size, in bytes, of the content.
        /// <para>The returned value is advisory: the actual size is governed by limits
        /// imposed both by the client and the server. The size returned might not be
        /// the actual size non-zero size indicates that if the actual byte-length of the
        /// content exceeds this value, the available() value of the Stream
        /// is zero.
        /// </para>
        /// </summary>
        /// <returns> the size, in bytes; -1 if the size is unknown due to the source.</returns>
        long Size();

        /// <summary>
        /// Closes the stream associated with this instance, if one exists.
        /// </summary>
        void Close();
    }
}
