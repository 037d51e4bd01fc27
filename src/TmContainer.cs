using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Agilent.TMFramework.ComponentModel
{
    /// <summary>
    /// TmContainer exposes a service provider and it will allow other components to route
    /// to other services.
    /// </summary>
    public class TmContainer : Container
    {
        private IServiceProvider m_serviceProvider;

	    /// <summary>
	    /// Constructor for a TmContainer with no service provider.
	    /// </summary>
	    public TmContainer() : base()
	    {
	    }

	    /// <summary>
        /// Constructor for a TmContainer with a service provider.
	    /// </summary>
	    public TmContainer(IServiceProvider serviceProvider) : base()
	    {
            m_serviceProvider = serviceProvider;
	    }

        /// <summary>
        /// GetService must take care of having an override if for some reason
        /// something is already implemented in the container for a specific service.
        /// </summary>
        protected override object GetService(Type serviceType)
        {
            object service = base.GetService(serviceType);

            if (service != null)
            {
                return service;
            }

            // IDictionaryService, IExtenderListService and IComponentChangeService are requested by the
            // designer. Since we don't implement them and we don't really need them,
            // we just return null here.

            if (serviceType == typeof(IDictionaryService) ||
                serviceType == typeof(IExtenderListService) ||
                serviceType == typeof(IComponentChangeService))
            {
                return null;
            }

            if(m_serviceProvider != null)
            {
                return m_serviceProvider.GetService(serviceType);
            }
            return null;
        }
    }
}
