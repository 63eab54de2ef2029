/*
 * Adapts the library's content source to the ContentSource interface. Each NewSession overload
 * asks the wrapped source for a session and wraps it in a SessionImpl, with this adapter as its
 * owner. Any exception thrown on the way is passed through ExceptionMapper.MapException, and the
 * mapped exception is thrown in its place. The two-argument overload forwards to the
 * three-argument one with a null content base id.
 */
namespace QuadeLio.Impl
{
    using QuadeLio.Exceptions;

    class ContentSourceImpl : ContentSource
    {
        readonly com.lordarex.xcc.ContentSource source;

        internal ContentSourceImpl(com.lordarex.xcc.ContentSource source)
        {
            this.source = source;
        }

        public Session NewSession()
        {
            try
            {
                return new SessionImpl(source.newSession(), this);
            }
            catch (System.Exception e)
            {
                throw ExceptionMapper.MapException(e);
            }
        }

        public Session NewSession(string contentbaseId)
        {
            try
            {
                return new SessionImpl(source.newSession(contentbaseId), this);
            }
            catch (System.Exception e)
            {
                throw ExceptionMapper.MapException(e);
            }
        }

        public Session NewSession(string userName, string password, string contentbaseId)
        {
            try
            {
                return new SessionImpl(source.newSession(userName, password, contentbaseId), this);
            }
            catch (System.Exception e)
            {
                throw ExceptionMapper.MapException(e);
            }
        }

        public Session NewSession(string userName, string password)
        {
            return NewSession(userName, password, null);
        }
    }
}
