/*
 * An atomic Gregorian month value that can be read as a DateTime.
 */
using System;

namespace QuadeLio.Types
{
    public interface XSGMonth : XdmAtomic
    {
        DateTime AsGregorianDateTime();
    }
}
