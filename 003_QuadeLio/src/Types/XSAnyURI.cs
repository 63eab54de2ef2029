/*
 * An atomic value that can be read as a System.Uri.
 */
namespace QuadeLio.Types
{
    using System;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Permissions;
    using com.lordarex.xcc.types;

    public interface XSAnyURI : XdmAtomic
    {
        Uri AsUri();
    }
}
