/*
 * Declares the handler signature for events that carry ResolveNameEventArgs and return nothing.
 */
namespace System.ComponentModel.Design.Serialization 
{
    public delegate void ResolveNameEventHandler(object sender, ResolveNameEventArgs e);
}
