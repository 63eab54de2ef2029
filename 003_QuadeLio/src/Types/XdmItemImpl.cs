/*
 * Wraps a Java item so .NET code can read it as a string, a TextReader or a Stream, or copy it
 * into a writer or stream. newXdmItem is the factory: it looks up the item's type singleton and
 * picks the matching concrete wrapper, so callers get the type-specific members. Java exceptions
 * from reading are rethrown as their .NET counterparts: unsupported operations as
 * NotSupportedException and I/O failures as IOException.
 */
using System;
using System.IO;

using QuadeLio.IO;

namespace QuadeLio.Types {
    class XdmItemImpl : XdmValueImpl, XdmItem {
        /// <summary>
        /// Kept alongside the base class's copy so that item-only calls such as getItemType and
        /// asReader can be made without casting.
        /// </summary>
        private readonly com.lordarex.xcc.types.XdmItem jItem;

        protected XdmItemImpl(com.lordarex.xcc.types.XdmItem jItem)
            : base(jItem) {
            this.jItem = jItem;
        }

        internal static XdmItem newXdmItem(com.lordarex.xcc.types.XdmItem jItem) {
            // An unmapped item type yields null here; null matches none of the tests and falls
            // through to the generic wrapper.
            ItemType type = (ItemType) QuadeLio.Types.ValueType.toDotNetType(jItem.getItemType());
            if (type == QuadeLio.Types.ValueType.ELEMENT) return new XdmElementImpl((com.lordarex.xcc.types.XdmElement)jItem);
            if (type == QuadeLio.Types.ValueType.TEXT) return new XdmTextImpl((com.lordarex.xcc.types.XdmText)jItem);
            if (type == QuadeLio.Types.ValueType.BINARY) return new XdmBinaryImpl((com.lordarex.xcc.types.XdmBinary)jItem);
            // A plain node is wrapped as an element, so this cast requires the Java item to be an
            // element object.
            if (type == QuadeLio.Types.ValueType.NODE) return new XdmElementImpl((com.lordarex.xcc.types.XdmElement)jItem);
            if (type == QuadeLio.Types.ValueType.XS_STRING) return new XSStringImpl((com.lordarex.xcc.types.XSString)jItem);
            if (type == QuadeLio.Types.ValueType.XS_BOOLEAN) return new XSBooleanImpl((com.lordarex.xcc.types.XSBoolean)jItem);
            if (type == QuadeLio.Types.ValueType.XS_INTEGER) return new XSIntegerImpl((com.lordarex.xcc.types.XSInteger)jItem);
            if (type == QuadeLio.Types.ValueType.XS_DECIMAL) return new XSDecimalImpl((com.lordarex.xcc.types.XSDecimal)jItem);
            if (type == QuadeLio.Types.ValueType.XS_FLOAT) return new XSFloatImpl((com.lordarex.xcc.types.XSFloat)jItem);
            if (type == QuadeLio.Types.ValueType.XS_DOUBLE) return new XSDoubleImpl((com.lordarex.xcc.types.XSDouble)jItem);
            // All five duration kinds, XS and XDT alike, share one wrapper.
            if (type == QuadeLio.Types.ValueType.XS_DURATION) return new XSDurationImpl((com.lordarex.xcc.types.XSDuration)jItem);
            if (type == QuadeLio.Types.ValueType.XS_DAY_TIME_DURATION) return new XSDurationImpl((com.lordarex.xcc.types.XSDuration)jItem);
            if (type == QuadeLio.Types.ValueType.XDT_DAY_TIME_DURATION) return new XSDurationImpl((com.lordarex.xcc.types.XSDuration)jItem);
            if (type == QuadeLio.Types.ValueType.XS_YEAR_MONTH_DURATION) return new XSDurationImpl((com.lordarex.xcc.types.XSDuration)jItem);
            if (type == QuadeLio.Types.ValueType.XDT_YEAR_MONTH_DURATION) return new XSDurationImpl((com.lordarex.xcc.types.XSDuration)jItem);
            if (type == QuadeLio.Types.ValueType.XS_DATE_TIME) return new XSDateTimeImpl((com.lordarex.xcc.types.XSDateTime)jItem);
            if (type == QuadeLio.Types.ValueType.XS_TIME) return new XSTimeImpl((com.lordarex.xcc.types.XSTime)jItem);
            if (type == QuadeLio.Types.ValueType.XS_DATE) return new XSDateImpl((com.lordarex.xcc.types.XSDate)jItem);
            if (type == QuadeLio.Types.ValueType.XS_ANY_URI) return new XSAnyURIImpl((com.lordarex.xcc.types.XSAnyURI)jItem);
            if (type == QuadeLio.Types.ValueType.XS_QNAME) return new XSQNameImpl((com.lordarex.xcc.types.XSQName)jItem);
            if (type == QuadeLio.Types.ValueType.XS_GDAY) return new XSGDayImpl((com.lordarex.xcc.types.XSGDay)jItem);
            if (type == QuadeLio.Types.ValueType.XS_GMONTH) return new XSGMonthImpl((com.lordarex.xcc.types.XSGMonth)jItem);
            if (type == QuadeLio.Types.ValueType.XS_GMONTH_DAY) return new XSGMonthDayImpl((com.lordarex.xcc.types.XSGMonthDay)jItem);
            if (type == QuadeLio.Types.ValueType.XS_GYEAR) return new XSGYearImpl((com.lordarex.xcc.types.XSGYear)jItem);
            if (type == QuadeLio.Types.ValueType.XS_GYEAR_MONTH) return new XSGYearMonthImpl((com.lordarex.xcc.types.XSGYearMonth)jItem);
            if (type == QuadeLio.Types.ValueType.XS_HEX_BINARY) return new XSHexBinaryImpl((com.lordarex.xcc.types.XSHexBinary)jItem);
            if (type == QuadeLio.Types.ValueType.XS_BASE64_BINARY) return new XSBase64BinaryImpl((com.lordarex.xcc.types.XSBase64Binary)jItem);
            if (type == QuadeLio.Types.ValueType.XS_UNTYPED_ATOMIC) return new XSUntypedAtomicImpl((com.lordarex.xcc.types.XSUntypedAtomic)jItem);
            if (type == QuadeLio.Types.ValueType.XDT_UNTYPED_ATOMIC) return new XDTUntypedAtomicImpl((com.lordarex.xcc.types.XDTUntypedAtomic)jItem);
            // Any type not tested above still gets a usable item, with only the generic members.
            return new XdmItemImpl(jItem);
        }

        /// <summary>
        /// Looked up again on each read rather than stored, and cast from the shared ValueType
        /// singleton.
        /// </summary>
        public ItemType ItemType {
            get { return (ItemType)QuadeLio.Types.ValueType.toDotNetType(jItem.getItemType()); }
        }

        public Boolean Cached {
            get { return jItem.isCached(); }
        }

        /// <summary>
        /// A cached item is served from AsString in memory; otherwise the Java reader is adapted.
        /// Only UnsupportedOperationException is translated, becoming a NotSupportedException with
        /// the Java exception as its inner exception.
        /// </summary>
        public TextReader AsReader() {
            try {
                if (Cached) {
                    return new StringReader(AsString());
                }
                return new JReader2DNTextReaderAdapter(jItem.asReader());
            } catch (java.lang.UnsupportedOperationException e) {
                throw new NotSupportedException(e.getMessage(), e);
            }
        }

        /// <summary>
        /// There is no cached shortcut here: the Java input stream is always adapted.
        /// </summary>
        public Stream AsInputStream() {
            try {
                return new JInputStreamAdapter(jItem.asInputStream());
            } catch (java.lang.UnsupportedOperationException e) {
                throw new NotSupportedException(e.getMessage(), e);
            }
        }

        /// <summary>
        /// Copies the Java reader into the writer in 65,536-char chunks until read returns -1, then
        /// flushes. The Java reader is closed in the finally block even on failure, while the
        /// writer is left open for the caller.
        /// </summary>
        public void WriteTo(TextWriter writer) {
                        try {
                                java.io.Reader reader = jItem.asReader();
                                try {
                                        char[] chars = new char[65536];
                                        int count;
                                        while ((count = reader.read(chars)) != -1) {
                                                writer.Write(chars, 0, count);
                                        }
                                        writer.Flush();
                                } finally {
                                        reader.close();
                                }
                        } catch (java.io.IOException e) {
                                // The Java IOException becomes the inner exception, which keeps
                                // its stack.
                                throw new IOException(e.getMessage(), e);
                        }
                }

                /// <summary>
                /// Uses the same loop as the text overload, with 65,536-byte chunks. The output
                /// stream is flushed but left open.
                /// </summary>
                public void WriteTo(Stream outputStream) {
                        try {
                                java.io.InputStream stream = jItem.asInputStream();
                                try {
                                        byte[] buffer = new byte[65536];
                                        int count;
                                        while ((count = stream.read(buffer)) != -1) {
                                                outputStream.Write(buffer, 0, count);
                                        }
                                        outputStream.Flush();
                                } finally {
                                        stream.close();
                                }
                        } catch (java.io.IOException e) {
                                throw new IOException(e.getMessage(), e);
                        }
                }
        }
}
