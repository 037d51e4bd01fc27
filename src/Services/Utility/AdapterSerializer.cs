using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;

namespace Agilent.TMFramework.ComponentModel.Services.Utility
{
	public class AdapterSerializer : CodeDomSerializer
	{
        // Summary:
        //     Serializes the specified object into a collection of code DOM statements.
        //
        // Parameters:
        //   mgr:
        //     The serialization manager.
        //
        //   value:
        //     The object to serialize.
        //
        // Returns:
        //     The statements that represent the serialized object.
        public override object Serialize(IDesignerSerializationManager mgr, object value)
        {
            // We absolutely need this. Without it, the serializer will disassociate
            // all code that references our AdapterHost as a field with its creation
            // statement. This isn't necessary for us because the AdapterHost will
            // set its own fields.
            //
            CodeDomSerializer baseClassSerializer = mgr.GetSerializer(typeof(Component),typeof(CodeDomSerializer)) as CodeDomSerializer;

            CodeTypeDeclaration dummyClass = new CodeTypeDeclaration();
            mgr.Context.Push(dummyClass);
            CodeStatementCollection result = baseClassSerializer.Serialize(mgr, value) as CodeStatementCollection;
            mgr.Context.Pop();

            // Emitting this statement causes any adapter to set a property on the AdapterHost. This
            // isn't necessary for us as the AdapterHost sets its own fields. This stops code
            // from being generated that sets the fields in InitializeComponents. 
            foreach (CodeStatement statement in result)
            {
                if (statement is CodeAssignStatement &&
                    ((CodeAssignStatement)statement).Left is CodeFieldReferenceExpression)
                {
                    result.Remove(statement);
                    break;
                }
            }
            return result;
        }

        // Summary:
        //     Deserializes the specified serialized code DOM object into an object.
        //
        // Parameters:
        //   mgr:
        //     The serialization manager.
        //
        //   value:
        //     The code DOM object to deserialize.
        //
        // Returns:
        //     The deserialized object.
        public override object Deserialize(IDesignerSerializationManager mgr, object value)
        {
            CodeDomSerializer baseClassSerializer = mgr.GetSerializer(typeof(Component),typeof(CodeDomSerializer)) as CodeDomSerializer;

            return baseClassSerializer.Deserialize(mgr,value);
        }
    }
}
