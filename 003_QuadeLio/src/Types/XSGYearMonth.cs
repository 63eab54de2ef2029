/*
 * An atomic Gregorian year-and-month value that can be read as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSGYearMonth : XdmAtomic
    {
        DateTime AsGregorianDateTime();
    }
}
