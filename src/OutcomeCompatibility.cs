/*
 * Integer outcome codes running from 0 to 10.
 */
namespace Agilent.TMFramework.ComponentModel
{
    public static class OutcomeCompatibility
    {
        public const int NotRun = 0;
        public const int Incomplete = 1;
        public const int Complete = 2;
        /// <summary>
        /// The probable and indeterminate codes sit between Pass and Fail, so Fail is 7 here but 4
        /// as a PrimaryOutcome ordinal.
        /// </summary>
        public const int Pass = 3;
        public const int ProbablyPass = 4;
        public const int Indeterminate = 5;
        public const int ProbablyFail = 6;
        public const int Fail = 7;
        public const int Error = 8;
        public const int Abort = 9;
        public const int Invalid = 10;
    }
}
