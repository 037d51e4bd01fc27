/*
 * Whether a property is hidden, serialized as a value, or serialized by contents.
 */
namespace System.ComponentModel
{
    public enum DesignerSerializationVisibility
    {
        Hidden = 0,
        Visible = 1,
        Content = 2
    }
}
