/*
 * An atomic date value that can be read as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSDate : XdmAtomic
    {
        DateTime AsDate();
    }
}
