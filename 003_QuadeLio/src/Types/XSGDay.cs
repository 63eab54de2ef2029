/*
 * An atomic Gregorian day value that can be read as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSGDay : XdmAtomic
    {
        DateTime AsGregorianDateTime();
    }
}
