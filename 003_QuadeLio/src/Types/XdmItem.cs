namespace QuadeLio.Types
{
    using System.IO;
    using com.lordarex.xcc.types;

    public interface XdmItem : XdmValue
    {
        ItemType ItemType { get; }

        /// <summary>
        /// Returns <c>true</c> if this non-atomic XdmItem
        /// is part of a cached result sequence.
        /// </summary>
        /// <remarks>
        /// This state is determined by the origin of the item
        /// e.g. it came from a result sequence from a query
        /// submitted with <see cref="RequestOptions.CacheResult"/> <c>true</c>.
        /// It is not related to the cached/non-cached state of atomci values which
        /// are always fetched locally. If this is the case these fragments are cached.
        /// This also applies to fragments extracted from
        /// other cached items (e.g. abc.xmldocument().element().text())
        /// </remarks>
        /// <value><c>true</c> if cached; otherwise, <c>false</c>.</value>
        bool Cached  { get; }

        /// <summary>
        /// Returns an open Stream associated with this instance.
        /// </summary>
        /// <returns><see cref="TextReader"/></returns>
        TextReader AsReader();

        Stream AsInputStream();

        /// <summary>
        /// Writes this instance to the supplied Writer. 
        /// </summary>
        /// <param name="writer">null not permitted.</param>
        void WriteTo(TextWriter writer);

        void WriteTo(Stream outputStream);
    }
}
