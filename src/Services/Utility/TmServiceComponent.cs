/*
 * Base for framework components that resolve services from a supplied container, else their site,
 * else the framework's default provider. Helpers resolve services and policy values for another
 * component, asking that component's own provider or site before falling back to this lookup.
 */
using System;
using Agilent.TMFramework.ComponentModel.Utility;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Agilent.TMFramework.ComponentModel.Services.Utility
{
	[DesignerCategory("Code")]
	public class TmServiceComponent : Component
	{
		private IServiceContainer m_serviceContainer;

		public TmServiceComponent()
		{
		}

		public TmServiceComponent(IServiceContainer serviceContainer) 
		{
			m_serviceContainer = serviceContainer;
		}

		protected IServiceContainer ServiceContainer
		{
			get {return m_serviceContainer;}
		}

		protected override object GetService(Type serviceType)
		{
			if (m_serviceContainer != null) 
			{
				// A supplied container wins even when the component is sited, and its null answer
				// is returned without trying the site.
				return m_serviceContainer.GetService(serviceType);
			}
			if (this.Site != null) 
			{
				return Site.GetService(serviceType);
			}
			else 
			{
				return TmDefaultServiceProvider.GetService(serviceType);
			}
		}

		protected object GetService(object component, Type serviceType) 
		{
			// A component that is itself a provider is asked directly, and its null result is
			// returned as is.
			if  (component is IServiceProvider) 
			{
				return ((IServiceProvider)component).GetService(serviceType);
			}
			else if (component is IComponent && ((IComponent)component).Site != null) 
			{
				return ((IComponent)component).Site.GetService(serviceType);
			}
			else 
			{
				return GetService(serviceType);
			}
		}

		/// <summary>
		/// Example: for a sited component, GetPolicy(comp, "X", 5) asks the site's
		/// IConfigurationDataService for "X" with default 5. If the site has no such service, 5 is
		/// returned without trying the other lookups.
		/// </summary>
		protected object GetPolicy(object component, string policyName, object defaultValue) 
		{
			IComponent comp = component as IComponent;
			IConfigurationDataService cds;
			if (comp!=null && comp.Site != null)
			{
				cds = (IConfigurationDataService)comp.Site.GetService(typeof(IConfigurationDataService));
			}
			else if (component is IConfigurationDataService)
			{
				cds = component as IConfigurationDataService;
			}
			else 
			{
				cds = (IConfigurationDataService)GetService(typeof(IConfigurationDataService));
			}

			if (cds != null) 
			{
				return cds.GetData(component, policyName, defaultValue);
			} 
			else 
			{
				return defaultValue;
			}
		}
	}
}
