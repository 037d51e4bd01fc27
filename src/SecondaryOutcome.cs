/*
 * String qualifiers that refine an outcome, such as probable pass or fail; None is the empty
 * string, not null.
 */
namespace Agilent.TMFramework.ComponentModel
{
    public static class SecondaryOutcome
    {
        public const string Indeterminate = "Indeterminate";
        public const string ProbablyFail = "ProbablyFail";
        public const string ProbablyPass = "ProbablyPass";
        public const string Ambiguous = "Ambiguous";
        public const string None = "";
    }
}
