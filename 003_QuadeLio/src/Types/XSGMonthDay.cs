/*
 * An atomic Gregorian month-and-day value that can be read as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSGMonthDay : XdmAtomic
    {
        DateTime AsGregorianDateTime();
    }
}
