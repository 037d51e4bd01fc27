/*
 * Provider that a serialization manager asks for a serializer for a given object type.
 */
namespace System.ComponentModel.Design.Serialization
{
    public interface IDesignerSerializationProvider
    {
        object GetSerializer(
            IDesignerSerializationManager manager,
            object currentSerializer,
            Type objectType,
            Type serializerType);
    }
}
