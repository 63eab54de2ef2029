/*
 * An atomic date-time value that AsDate reads as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSDateTime : XdmAtomic
    {
        DateTime AsDate();
    }
}
