/*
 * Bit flags for child transitions that combine with bitwise OR; None is zero.
 */
using System;

namespace Agilent.TMFramework.ComponentModel
{
    [Flags]
    public enum AutoTransitionChild
    {
        None = 0x0,
        Assemble = 0x1,
        Setup = 0x2,
        Cleanup = 0x4,
        Clear = 0x8,
    }
}
