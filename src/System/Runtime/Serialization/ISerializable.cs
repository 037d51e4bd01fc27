/*
 * Declares a one-method contract that receives a SerializationInfo and a StreamingContext and
 * returns nothing.
 */
namespace System.Runtime.Serialization
{
    public interface ISerializable
    {
        void GetObjectData(SerializationInfo info, StreamingContext context);
    }
}
