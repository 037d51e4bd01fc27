/*
 * Exposes a native window handle as an IntPtr.
 */
namespace System.Windows.Forms
{
    public interface IWin32Window
    { 
        IntPtr Handle { get; } 
    }
}
