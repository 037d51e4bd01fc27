/*
 * Keeps the framework's services in a ServiceContainer built on first use, chained to a parent
 * provider when one is given, and answers requests for ITmServiceManager or IServiceContainer with
 * itself. GetService looks in the container first. When creation is delayed and nothing is found,
 * it calls CreateService, asks the container again, and finally asks its site. CreateService knows
 * only the configuration-data manager, which it equips with the app-config adapter, and the pause
 * manager. Every constructor runs ConnectServiceComponents, which builds both services up front
 * only when delay is off, and then MakeDefault.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Diagnostics;

using Agilent.TMFramework.ComponentModel.Utility;
using Agilent.TMFramework.ComponentModel.Exceptions;
using Agilent.TMFramework.ComponentModel.Services.Data;
using Agilent.TMFramework.ComponentModel.Services.Runtime;
using System.Resources;
using System.Globalization;

namespace Agilent.TMFramework.ComponentModel
{
	[ToolboxItem(true), DesignerCategory("Code")]
	public class BaseServiceManager : Component,ITmServiceManager,IServiceContainer
	{
		#region Private Fields
		private const string m_remoteFrameworkName = "Agilent.TMFramework.ComponentModel.Services.RemoteServiceManager";
		private ServiceContainer m_serviceContainer;
		private IServiceProvider m_parentProvider;
		/// <summary>
		/// When true, services are built on first request in GetService; when false,
		/// ConnectServiceComponents builds them during construction.
		/// </summary>
		private bool m_delayServiceCreation = true;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// The container that stores the services.
		/// </summary>
		[Browsable(false)]
		public ServiceContainer ServiceContainer 
		{
			get
			{
				// Built once and reused. With a parent provider, lookups the container cannot
				// answer are passed on to the parent.
				if (m_serviceContainer == null) 
				{
					if (m_parentProvider == null) 
					{
						m_serviceContainer = new ServiceContainer();
					}
					else 
					{
						m_serviceContainer = new ServiceContainer(m_parentProvider);
					}
				}
				return m_serviceContainer;
			}
		}

		/// <summary>
		/// True (default),will delay service creation until the service is requested the first time.
		/// </summary>
		[DefaultValue(true)]
		public bool DelayServiceCreation 
		{
			get {return m_delayServiceCreation;}
			// Changing this after construction affects only later GetService calls; services
			// skipped by ConnectServiceComponents are not created afterwards.
			set {m_delayServiceCreation = value;}
		}


		/// <summary>
		/// This is the SRE service that provides configuration information via a variety of adapters
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(FrameworkItemTypeConverter))]
		public virtual 
		   ConfigurationDataManager ConfigurationDataManager 
		{
			// Goes through GetService, so with delayed creation the first read can trigger
			// CreateService.
			get {return (ConfigurationDataManager)GetService(typeof(ConfigurationDataManager));}
		}
		#endregion

		#region Public Methods
		public BaseServiceManager(System.ComponentModel.IContainer container)
		{
			// Joins the given container first, then follows the same steps as the other
			// constructors.
			container.Add(this);
			InitializeComponent();
			ConnectServiceComponents();
			MakeDefault();
		}
		public BaseServiceManager()
		{
			InitializeComponent();
			ConnectServiceComponents();
			MakeDefault();
		}
		public BaseServiceManager(IServiceProvider parentProvider, bool delayInitialization) 
		{
			m_parentProvider = parentProvider;
			// Both fields are set before ConnectServiceComponents reads the delay flag and before
			// the container is first built with the parent.
			m_delayServiceCreation = delayInitialization;

			InitializeComponent();
			ConnectServiceComponents();
			MakeDefault();
		}

		protected virtual void MakeDefault()
		{
			// Only a manager constructed while no default exists becomes the default; later
			// managers leave it unchanged.
			if (TmDefaultServiceProvider.HasDefaultServiceProvider==false)
			{
				TmDefaultServiceProvider.DefaultServiceProvider = this;
			}
		}

		/// <summary>
		/// Example: a request for IPauseService with delay on and nothing registered calls
		/// CreateService(typeof(IPauseService)) and queries the container again. If that still
		/// gives null, Component.GetService asks the site, which gives null when the component has
		/// none.
		/// </summary>
		public virtual object GetService(Type serviceType) 
		{
			if (serviceType==typeof(ITmServiceManager))
			{
				return this;
			}
			if (serviceType==typeof(IServiceContainer))
			{
				return this;
			}

			object service = ServiceContainer.GetService(serviceType);
			// With delay off, a missing service is not built here and the lookup falls through to
			// the site.
			if (service == null && m_delayServiceCreation) 
			{
				CreateService(serviceType);
				service = ServiceContainer.GetService(serviceType);
			}
			if (service == null) 
			{
				service = base.GetService(serviceType);
			}
			return service;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// With the default delay of true, this creates nothing.
		/// </summary>
		protected virtual void ConnectServiceComponents() 
		{
			if (!m_delayServiceCreation) 
			{
				CreateService(typeof(ConfigurationDataManager));
				CreateService(typeof(PauseManager));
			}
		}

		/// <summary>
		/// Only the two configuration types and the two pause types are recognized. Any other type,
		/// or a constructor that throws, gives null.
		/// </summary>
		protected virtual object CreateService(Type type) 
		{
			try
			{
				if (type == typeof(ConfigurationDataManager) ||
					type == typeof(IConfigurationDataService))
				{
					ConfigurationDataManager cdMgr = new ConfigurationDataManager(this);
					// This name is the key the ConfigurationDataAppConfigFileAdapter property
					// looks up, so the two must match.
					cdMgr.Adapters.Add(new ConfigurationDataAppConfigFileAdapter(),"AppConfigAdapter");
					return cdMgr;
				}
				if (type == typeof(PauseManager) ||
					type == typeof(IPauseService))
				{
					return new PauseManager(this);
				}
			}
			catch(Exception ex)
			{
				// The inner exception's message is written when there is one, otherwise the outer
				// one, and only to debug output; the caller just gets null.
				string msg = ex.Message;
				if (ex.InnerException!=null)
				{
					msg = ex.InnerException.Message;
				}
				Debug.WriteLine(msg);
			}

			return null;
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent() 
		{

		}
		#endregion

		#region IServiceContainer members

		#region Public Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(FrameworkItemTypeConverter))]
		public virtual ConfigurationDataAppConfigFileAdapter ConfigurationDataAppConfigFileAdapter
		{
			// Reading this goes through ConfigurationDataManager, so it can create that manager.
			// The as-cast gives null if the adapter stored under the name has another type.
			get {return ConfigurationDataManager.Adapters["AppConfigAdapter"] as ConfigurationDataAppConfigFileAdapter;}
		}
		#endregion
		#region Public Methods
		/// <devdoc>
		///     Revokes the services of the given type, and optionally promotes
		///     them to a parent service container.
		/// </devdoc>
		public void RemoveService(Type serviceType, bool promote) 
		{
			// All AddService and RemoveService overloads forward to the inner container, which the
			// property builds if needed.
			ServiceContainer.RemoveService(serviceType, promote);
		}
		public void RemoveService(Type serviceType) 
		{
			ServiceContainer.RemoveService(serviceType);
		}

		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) 
		{
			ServiceContainer.AddService(serviceType, callback, promote);
		}

		public void AddService(Type serviceType, ServiceCreatorCallback callback) 
		{
			ServiceContainer.AddService(serviceType, callback);
		}
		public void AddService(Type serviceType, object serviceInstance, bool promote) 
		{
			ServiceContainer.AddService(serviceType, serviceInstance, promote);
		}
		public void AddService(Type serviceType, object serviceInstance) 
		{
			ServiceContainer.AddService(serviceType, serviceInstance);
		}
		#endregion

		/// <summary>
		///     TypeConverter class used by BaseServiceManager
		/// </summary>
		protected class FrameworkItemTypeConverter : ExpandableObjectConverter
		{
			/// Convert to string
			public override Object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType) 
			{
				if (destinationType == typeof(string)) 
				{
					// Shows the value's runtime type name in place of the default text; value must
					// be non-null here.
					return value.GetType ().Name;
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(string)) 
				{
					return true;
				}

				return base.CanConvertTo (context, destinationType);
			}
		}

		#endregion
	}
}
