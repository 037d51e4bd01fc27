/*
 * Declares a [Flags] enum whose members are distinct single bits, so they can be combined with
 * bitwise OR. No member is zero, so the empty combination has no name.
 */
namespace System.Windows.Forms 
{
    [Flags]
    public enum MessageBoxOptions
    { 
        DefaultDesktopOnly      = 0x00020000,
        RightAlign              = 0x00080000,
        RtlReading              = 0x00100000,
        ServiceNotification     = 0x00200000
    }
}
