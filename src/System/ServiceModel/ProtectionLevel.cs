/*
 * Declares a three-value enum numbered 0 to 2, with None as zero and so as the default.
 */
namespace System.ServiceModel
{
    public enum ProtectionLevel
    {
        None = 0, 
        Sign = 1, 
        EncryptAndSign = 2, 
    }
}
