/*
 * Attribute that stores a source version string on a class or interface, set once through the
 * constructor.
 */
using System;

namespace Agilent.TMDeveloper.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class SourceVersionAttribute : Attribute
    {
        public SourceVersionAttribute(string sourceVersion)
        {
            SourceVersion = sourceVersion;
        }

        public string SourceVersion { get; private set; }
    }
}
