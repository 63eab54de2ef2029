/*
 * Static passthroughs to the library's version data. Each property calls the matching getter on
 * the library's Version class at every read, giving the major, minor and patch numbers and the
 * version string, with nothing cached here.
 */
using System;
using com.lordarex.xcc;

namespace QuadeLio
{
    public class Version
    {
        public static int VersionMajor
        {
            get
            {
                return com.lordarex.xcc.Version.getVersionMajor();
            }
        }

        public static int VersionMinor
        {
            get
            {
                return com.lordarex.xcc.Version.getVersionMinor();
            }
        }

        public static int VersionPatch
        {
            get
            {
                return com.lordarex.xcc.Version.getVersionPatch();
            }
        }

        public static string VersionString
        {
            get
            {
                return com.lordarex.xcc.Version.getVersionString();
            }
        }
    }
}
