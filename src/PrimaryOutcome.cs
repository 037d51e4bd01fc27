/*
 * Enum of main outcomes serialized as data contract members; numeric values follow declaration
 * order, from NotRun 0 to Abort 7.
 */
using System.Runtime.Serialization;

namespace Agilent.TMFramework.ComponentModel
{
    [DataContract]
    public enum PrimaryOutcome
    {
        [EnumMember]
        NotRun,
        [EnumMember]
        Incomplete,
        [EnumMember]
        Complete,
        [EnumMember]
        Pass,
        [EnumMember]
        Fail,
        [EnumMember]
        Invalid,
        [EnumMember]
        Error,
        [EnumMember]
        Abort
    }
}
