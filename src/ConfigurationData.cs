using System;
using System.ComponentModel;
using System.Diagnostics;
using Agilent.TMFramework.ComponentModel.Exceptions;
using Agilent.TMFramework.ComponentModel.Utility;

namespace Agilent.TMFramework.ComponentModel
{


	#region ConfigurationDataClass

	/// <summary>
	/// This class is to use a common interface to access a couple of kinds of persisted data such as a database and registry.
	/// Note that the assumption is that the type of data for different kinds of persisted data be the same.
	/// </summary>
	public sealed class ConfigurationData 
	{
		/// <summary>
		/// Initializes a new instance of the ConfigurationData class.
		/// </summary>
		private ConfigurationData()
		{
		}

 		private static IConfigurationDataService GetConfigurationDataService(object caller)
		{
			IConfigurationDataService service = null;

			// First see if caller can supply us with ConfigurationDataService
			IServiceProvider serviceProvider = caller as IServiceProvider;
			if (serviceProvider != null)
				service = (IConfigurationDataService)serviceProvider.GetService(typeof(IConfigurationDataService));
			
			// Otherwise try use ISite to get IConfigurationDataService
			if (service == null)
			{
				Component component = caller as Component;
				if ((component != null) && (component.Site != null))
					service = (IConfigurationDataService)component.Site.GetService(typeof(IConfigurationDataService));
			}

			// Otherwise use the default service provider
			if (service == null)
				service = (IConfigurationDataService)TmDefaultServiceProvider.GetService(typeof(IConfigurationDataService));

			return service;
		}

		/// <summary>
		/// Gets the configuration data of string.
		/// </summary>
		/// <returns>object value.</returns>
		public static object GetData(object caller, string key, object defaultValue)
		{
			lock (m_synchLock)
			{
				IConfigurationDataService service = GetConfigurationDataService(caller);
				if (service != null)
					try
					{
						return service.GetData(caller, key, defaultValue);
					}
					catch // might not be able to obtain IConfigurationDataService because of configuration error
					{
						return defaultValue;
					}

				return defaultValue;
			}
		}

		/// <summary>
		/// Gets the data of specified type.
		/// </summary>
		/// <param name="caller">The object asking for the information</param>
		/// <param name="key">The key by which the information is retrieved</param>
		/// <param name="type">The type of the configuration data.</param>
		/// <returns>Object value.</returns>
		public static object GetData(object caller, string key, Type type)
		{
			lock(m_synchLock)
			{
				IConfigurationDataService service = GetConfigurationDataService(caller);
				if (service != null)
					try
					{
						return service.GetData(caller, key, type);
					}
					catch (Exception ex)
					{
						Trace.WriteLine("ConfigurationData.GetValue exception: " + ex.Message);
						return null;
					}

				return null;
			}
		}
		
		/// <summary>
		/// Sets the data, whether performing putting data into registry or database
		/// </summary>
		/// <param name="caller">The object setting the information</param>
		/// <param name="key">The key to be set</param>
		/// <param name="valueOfKey">The value of the key to be set</param>
		public static void SetData(object caller, string key, object valueOfKey)
		{
			lock(m_synchLock)
			{
				IConfigurationDataService service = GetConfigurationDataService(caller);
				if (service != null)
					service.SetData(caller, key, valueOfKey);
			}
		}

		private static object m_synchLock = new Object();
	}

	#endregion ConfigurationDataClass
}
