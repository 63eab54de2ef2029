/*
 * Base wrapper for any Java value. It holds the Java object and its .NET type, and it translates
 * Java failures raised in AsString.
 */
using System;

namespace QuadeLio.Types {
    class XdmValueImpl : XdmValue {
        private readonly com.lordarex.xcc.types.XdmValue value;
        private readonly ValueType type;

        public XdmValueImpl(com.lordarex.xcc.types.XdmValue value) {
            this.value = value;
            // The type is resolved once at construction, so ValueType is null if the Java type has
            // no table entry.
            this.type = QuadeLio.Types.ValueType.toDotNetType(value.getValueType());
        }

        public ValueType ValueType {
            get { return type; }
        }

        /// <summary>
        /// IllegalStateException maps to InvalidOperationException and
        /// UnsupportedOperationException maps to NotSupportedException. Each keeps the Java
        /// exception as its inner exception.
        /// </summary>
        public String AsString() {
            try {
                return value.asString();
            } catch (java.lang.IllegalStateException e) {
                throw new System.InvalidOperationException(e.getMessage(), e);
            } catch (java.lang.UnsupportedOperationException e) {
                throw new System.NotSupportedException(e.getMessage(), e);
            }
        }

        public override string ToString() {
            return value.ToString();
        }

        /// <summary>
        /// A value is equal only to another wrapper whose Java value is Equal; the wrapper subtypes
        /// do not matter.
        /// </summary>
        public override bool Equals(Object o) {
            if (!(o is XdmValueImpl))
                return false;
            return value.Equals(((XdmValueImpl)o).JavaObject);
        }

        internal com.lordarex.xcc.types.XdmValue JavaObject {
            get { return value; }
        }
    }
}
