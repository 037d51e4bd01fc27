/*
 * Declares a three-value enum whose None member is zero, which makes None the default value.
 */
namespace System.ComponentModel
{
    public enum RefreshProperties
    {
        None = 0,
        All = 1,
        Repaint = 2
    }
}
