/*
 * An atomic time value that AsDate reads as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSTime : XdmAtomic
    {
        DateTime AsDate();
    }
}
