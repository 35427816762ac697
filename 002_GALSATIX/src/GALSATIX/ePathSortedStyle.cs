/*
 * Path sorting orders by length or effective length, ascending or descending, or random.
 */
using System;

namespace GALSATIX
{
    public enum ePathSortedStyle
    {
        PathLengthAscending = 0x00,
        PathLengthDescending,
        EffectiveLengthAscending,
        EffectiveLengthDescending,
        Random,
    }
}
