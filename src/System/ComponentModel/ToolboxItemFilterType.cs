/*
 * Declares a four-value enum whose members take the implicit values 0 to 3, which makes Allow the
 * default.
 */
namespace System.ComponentModel
{
    public enum ToolboxItemFilterType
    {
        Allow, 
        Custom, 
        Prevent, 
        Require
    } 
}
