using System;

namespace QuadeLio.Exceptions {
    /// <remarks>
    /// This class of exception is thrown for unpredictable outcomes when 
    /// a Request object is submitted to a Session's 
    /// submitRequest method.
    /// </remarks>
    [Serializable]
    public class RequestException : XccException {
        private readonly Request request;

        internal RequestException(com.lordarex.xcc.exceptions.RequestException e, Request request)
            : base(e) {
            this.request = request;
        }

        /// <returns>The Request that triggered the exception.</returns>
        public virtual Request Request {
            get { return request; }
        }
    }
}
