/*
 * Declares a contract that maps keys to values and values back to keys.
 */
namespace System.ComponentModel.Design
{
    public interface IDictionaryService
    {
        object GetKey(object value);
        object GetValue(object key);
        void SetValue(object key, object value);
    }
}
