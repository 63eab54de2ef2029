using System;

namespace QuadeLio.Exceptions {
    /// <remarks>
    /// This is the generic exception type used to convey an Xcc exception.
    /// It is the superclass of the specialized exception types dealing 
    /// with specific error conditions.
    /// </remarks>
    [Serializable]
    public abstract class XccException : Exception {
        private readonly com.lordarex.xcc.exceptions.XccException ex;
		
        internal XccException(com.lordarex.xcc.exceptions.XccException e)
            : base(e.getMessage(), e.getCause()) {
            this.ex = e;
        }

        public override String ToString() {
            return ex.toString();
        }
    }
}
