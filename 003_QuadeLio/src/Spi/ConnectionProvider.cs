using System;
using java.lang;
using QuadeLio;

namespace QuadeLio.Spi
{
    public interface ConnectionProvider
    {
        ServerConnection obtainConnection(Session session);

        void returnConnection(ServerConnection connection);

        ConnectionErrorAction.Action returnErrorConnection(ServerConnection connection, System.Exception exception);

        void shutdown();

        /// <summary>
        /// Retrieves the bridge object to com.lordarex.xcc.ConnectionProvider for this connection.
        /// </summary>
        /// <value>The J bridge.</value>
        object JBridge { get; }
    }
}
