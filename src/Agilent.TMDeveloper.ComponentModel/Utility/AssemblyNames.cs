/*
 * Constants holding fully qualified assembly names, each giving name, version, culture and public
 * key token, for places where an assembly is referenced by string.
 */
namespace Agilent.TMDeveloper.ComponentModel.Utility
{
    public static class AssemblyNames
    {
        /// <summary>
        /// Being const, these strings are copied into calling assemblies at compile time, so
        /// changing one means rebuilding those callers.
        /// </summary>
        public const string ComponentModelCommon = "Agilent.TMDeveloper.ComponentModel.Common, Version=3.11.0.0, Culture=neutral, PublicKeyToken=57d5a23e55c6de08";
        public const string Design = "Agilent.TMDeveloper.Design, Version=3.11.0.0, Culture=neutral, PublicKeyToken=57d5a23e55c6de08";
        public const string FrameworkComponentModel = "Agilent.TMFramework.ComponentModel, Version=3.11.0.0, Culture=neutral, PublicKeyToken=57d5a23e55c6de08";
        /// <summary>
        /// This entry has its own version and key token, unlike the others.
        /// </summary>
        public const string InstrumentIO = "Agilent.TMFramework.InstrumentIO, Version=2.1.8910.0, Culture=neutral, PublicKeyToken=7a01cdb2a9131f73";
        public const string Services = "Agilent.TMDeveloper.ComponentModel.Services, Version=3.11.0.0, Culture=neutral, PublicKeyToken=57d5a23e55c6de08";
        public const string StandardAdapters = "Agilent.TMAdapters.Standard, Version=3.11.0.0, Culture=neutral, PublicKeyToken=57d5a23e55c6de08";
        public const string StandardComponents = "Agilent.TMComponents.Standard, Version=3.11.0.0, Culture=neutral, PublicKeyToken=57d5a23e55c6de08";

    }
}
