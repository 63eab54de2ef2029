/*
 * An atomic Gregorian year value that can be read as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSGYear : XdmAtomic
    {
        DateTime AsGregorianDateTime();
    }
}
