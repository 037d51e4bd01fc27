/*
 * Lets a data contract type keep extension data it does not recognize.
 */
using System.Runtime.Serialization;

namespace System.Runtime.Serialization
{
    public interface IExtensibleDataObject
    {
        ExtensionDataObject ExtensionData { get; set; }
    }
}
