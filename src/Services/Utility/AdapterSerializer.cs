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
        public override object Serialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager mgr, object value)
        {
            // We absolutely need this. Without it, the serializer will dis-associate
            // all code that references our AdapterHost as a field with its creation
            // statement. This isn't necessary for us because the AdapterHost will
            // set its own fields.
            //
            CodeDomSerializer baseClassSerializer = mgr.GetSerializer(typeof(Component),typeof(CodeDomSerializer)) as CodeDomSerializer;

            System.CodeDom.CodeTypeDeclaration dummyClass = new System.CodeDom.CodeTypeDeclaration();
            mgr.Context.Push(dummyClass);
            System.CodeDom.CodeStatementCollection result = baseClassSerializer.Serialize(mgr, value) as System.CodeDom.CodeStatementCollection;
            mgr.Context.Pop();

            // Emitting this statement causes any adapter to set a property on the AdapterHost. This
            // isn't necessary for us as the AdapterHost sets its own fields. This stops code
            // from being generated that sets the fields in InitializeComponents. 
            foreach (System.CodeDom.CodeStatement statement in result)
            {
                if (statement is System.CodeDom.CodeAssignStatement &&
                    ((System.CodeDom.CodeAssignStatement)statement).Left is System.CodeDom.CodeFieldReferenceExpression)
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
        public override object Deserialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager mgr, object value)
        {
            CodeDomSerializer baseClassSerializer = mgr.GetSerializer(typeof(Component),typeof(CodeDomSerializer)) as CodeDomSerializer;

            return baseClassSerializer.Deserialize(mgr,value);
        }
    }
}
