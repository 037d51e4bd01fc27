/*
 * Declares a one-method contract that receives a sender object and returns nothing.
 */
namespace System.Runtime.Serialization
{
    public interface IDeserializationCallback
    {
        void OnDeserialization(object sender);
    }
}
