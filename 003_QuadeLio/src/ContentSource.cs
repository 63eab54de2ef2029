/*
 * Opens sessions, optionally with a user name and password, a content base id, or all three.
 */
namespace QuadeLio
{
    using QuadeLio.Exceptions;
    using QuadeLio.Impl;
    using com.lordarex.xcc;

    public interface ContentSource
    {
        Session NewSession();
        Session NewSession(string contentbaseId);
        Session NewSession(string userName, string password);
        Session NewSession(string userName, string password, string contentbaseId);
    }
}
