/*
 * Keeps one shared IServiceProvider for the process: a caller can set it, or the first read of
 * DefaultServiceProvider creates one by reflection from a type name. GetService passes lookups to
 * it and returns null when there is no provider.
 */
using System;

namespace Agilent.TMFramework.ComponentModel.Utility
{
    public abstract class TmDefaultServiceProvider
    {
        private const string m_DefaultServiceManagerTypeName = "Agilent.TMFramework.ComponentModel.BaseServiceManager";

        private static IServiceProvider m_DefaultServiceProvider;
        public static IServiceProvider DefaultServiceProvider
        {
            get
            {
                if (m_DefaultServiceProvider == null)
                {
                    // The name has no assembly part, so Type.GetType searches only the calling
                    // assembly and mscorlib. If the type is not found, null is returned, and every
                    // later read tries again.
                    Type t = Type.GetType(TmDefaultServiceProvider.m_DefaultServiceManagerTypeName);

                    if (t != null)
                    {
                        m_DefaultServiceProvider = (IServiceProvider)Activator.CreateInstance(t);
                    }
                }

                return m_DefaultServiceProvider; 
            }
            set
            {
                m_DefaultServiceProvider = value; 
            }
        }
        public static bool HasDefaultServiceProvider
        {
            // This reads the field directly, so it never triggers the lazy creation.
            get { return m_DefaultServiceProvider != null; }
        }

        public static object GetService(Type serviceType)
        {
            IServiceProvider defaultServiceProvider = TmDefaultServiceProvider.DefaultServiceProvider;
            if (defaultServiceProvider != null)
            {
                return defaultServiceProvider.GetService(serviceType);
            }
            return null;
        }
    }
}
