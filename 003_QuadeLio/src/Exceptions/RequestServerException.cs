using System;

namespace QuadeLio.Exceptions {
    /// <remarks>
    /// This class of exception indicates that the server rejected a Request.
    /// For example, a syntax error in a query, 
    /// document access control (permissions) rejection, etc.
    /// </remarks>
    [Serializable]
    public class RequestServerException : RequestException {
        internal RequestServerException(com.lordarex.xcc.exceptions.RequestServerException e, Request request)
            : base(e, request) {
        }
    }
}
