/*
 * The contract for a connection a provider hands out: its channel, owning provider, millisecond
 * timeout, closing and open state.
 */
using java.lang;
using QuadeLio;

namespace QuadeLio.Spi
{
    public interface ServerConnection
    {
        object channel();

        ConnectionProvider provider();

        long getTimeoutMillis();

        void setTimeoutMillis(long timeoutMillis);

        void close();

        bool isOpen();
    }
}
