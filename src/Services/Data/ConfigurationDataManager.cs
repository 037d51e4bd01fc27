using System;
using Agilent.TMFramework.ComponentModel.Services.Utility;
using Agilent.TMFramework.ComponentModel.Exceptions;

namespace Agilent.TMFramework.ComponentModel.Services.Data
{
	#region ConfigurationDataManager
	/// <summary>
	/// The Configuration service is accessed by adapters to access
	/// data sources. Through it you can query etc for values which 
	/// provide settings to various services.
	/// </summary>
	public class ConfigurationDataManager:TmServiceComponent,IConfigurationDataService
	{
		public class ConfigurationDataAdapterCollection : AdapterCollection
		{
			#region Documentation
			/// <overloads>
			/// 	Adds adapters to the collection
			/// </overloads>
			/// <summary>
			/// 	Adds an adapter to the collection
			/// </summary>
			/// <param name="adapter">
			/// 	The adapter to add to the collection
			/// </param>
			/// <remarks>
			/// 	The name is read from the AdapterName property
			/// </remarks>
			#endregion
			public void Add(ConfigurationDataAdapter adapter)
			{
				base.Add(adapter,adapter.AdapterName);
			}

			#region Documentation
			/// <summary>
			/// 	Add an adapter to the collection with a desired name
			/// </summary>
			/// <param name="adapter">
			/// 	The adapter to add to the collection
			/// </param>
			/// <param name="name">
			/// 	The name of the adapter as a key in the collection
			/// </param>
			#endregion
			public void Add(ConfigurationDataAdapter adapter, string name)
			{
				base.Add(adapter,name);
			}

			string m_DefaultSaveAdapter = string.Empty;
			#region Documentation
			/// <summary>
			/// 	The name of the adapter that will be asked to 
			/// 	save the data on a SetData call
			/// </summary>
			#endregion
			public string DefaultSaveAdapter
			{
				get
				{
					if (m_DefaultSaveAdapter==string.Empty && Count>0)
					{
						m_DefaultSaveAdapter = this[0].Site.Name;
					}
					return m_DefaultSaveAdapter;
				}
				set
				{
					if (this[value]!=null)
					{
						m_DefaultSaveAdapter = value;
						return;
					}

					throw new Exception("Incorrect Adapter name:Adapter is not added");					
				}
			}
			public ConfigurationDataAdapter this[int i] 
			{
				get {return (ConfigurationDataAdapter)base[i];}
			}
			public ConfigurationDataAdapter this[string adapterName]
			{
				get {return (ConfigurationDataAdapter)base[adapterName];}
			}
			public ConfigurationDataAdapterCollection(IServiceProvider serviceProvider)
				:base(serviceProvider)
			{}
		}

		private class ListMerger
		{
			#region local vars
			private System.Collections.Hashtable m_mergedList;
			#endregion
			#region constructor
			public ListMerger()
			{	
				// Use hashtable to keep from having duplicates
				m_mergedList = new System.Collections.Hashtable();
			}
			#endregion
			#region TM Framework methods
			public void Merge(object data, string adapterName)
			{
				if (data is System.Collections.Specialized.NameValueCollection)
				{
					Add((System.Collections.Specialized.NameValueCollection)data, adapterName);
				}
				if (data is System.Collections.IDictionary)
				{
					Add( (System.Collections.IDictionary)data, adapterName);
				}
			}
			#endregion TM Framework methods

			#region Private methods
			private void Add(System.Collections.Specialized.NameValueCollection data, string adapterName)
			{
				foreach (string key in data.Keys)
				{
					string newkey = key;
					if (adapterName!="") { newkey = adapterName + '/' + newkey; }

					if (!m_mergedList.ContainsKey(newkey))
					{
						m_mergedList[newkey] = data[key];
					}
				}
					
			}
			private void Add(System.Collections.IDictionary data, string adapterName)
			{
				foreach (System.Collections.DictionaryEntry entry in data)
				{
					string newkey = (string)entry.Key;
					if (adapterName!="") { newkey = adapterName + '/' + newkey; }

					if (!m_mergedList.ContainsKey(newkey))
					{
						m_mergedList[newkey] = entry.Value;
					}
				}
			}
			#endregion Private methods

			public System.Collections.IDictionary GetList()
			{
				return m_mergedList;
			}
			public System.Collections.IDictionary GetList(string sectionName)
			{
				System.Collections.Hashtable  returnHT = new System.Collections.Hashtable();
				foreach (System.Collections.DictionaryEntry entry in m_mergedList)
				{
					string key = (string)entry.Key;
					if ( key.StartsWith(sectionName))
					{
						returnHT.Add(key, entry.Value);
					}
				}
				return returnHT;
			}
		}
		#region local data
		private ConfigurationDataAdapterCollection m_adapters;
		#endregion local data
		#region constructors
		public ConfigurationDataManager()
		{
			Initialize();
		}
		public ConfigurationDataManager(System.ComponentModel.Design.IServiceContainer serviceContainer):base(serviceContainer)
		{
			Initialize();
		}
		private void Initialize()
		{
			m_adapters = new ConfigurationDataAdapterCollection(ServiceContainer);
			m_adapters.Add(new InMemoryAdapter());

			if (ServiceContainer != null) 
			{
				ServiceContainer.AddService(typeof(IConfigurationDataService),this);
				ServiceContainer.AddService(typeof(ConfigurationDataManager),this);
			}
		}
		#endregion constructors

		#region TM Framework Methods
		// Get the first occurrence of data, and return that.
		public object GetData(object caller, string key, object defaultValue)
		{
			object retVal;
			if(defaultValue==null)
			{
				retVal=GetData(caller, key,typeof(object));
			}
			else
			{
				retVal=GetData(caller, key,defaultValue.GetType());
			}
			if (retVal==null)
			{
				return defaultValue;
			}
			return retVal;
		}
		public object GetData(object caller, string key, Type type)
		{
			foreach (ConfigurationDataAdapter adapter in m_adapters)
			{
				object returnValue = adapter.GetData(key, type);
				if (returnValue!=null)
				{
					return returnValue;
				}
			}
			return null;
		}
		public object GetData(object caller, string key, Type type, string adapterName)
		{
			if (m_adapters[adapterName]==null)
			{
				throw new ConfigurationDataAdapterNotSetException(SR.GetString(SR.ConfigAdapterNotSet, adapterName));
			}
			return m_adapters[adapterName].GetData(key, type);
		}

		public void SetData(object caller, string key, object valueOfKey)
		{
			SetDataByAdapter(key,valueOfKey,m_adapters.DefaultSaveAdapter);
		}
		public void SetDataByAdapter(string key, object valueOfKey, string adapterName)
		{
			if (m_adapters[adapterName]==null)
			{
				throw new ConfigurationDataAdapterNotSetException(SR.GetString(SR.ConfigAdapterNotSet, adapterName));
			}
			m_adapters[adapterName].SetData(key, valueOfKey);
		}
		public System.Collections.IDictionary ListData(string sectionName, bool includeSourceInfo)
		{
			ListMerger lm = new ListMerger();
			foreach (ConfigurationDataAdapter adapter in m_adapters)
			{
				string adapterName = (includeSourceInfo? adapter.AdapterName: string.Empty);
				string adapterChildSectionName = (includeSourceInfo? string.Empty: sectionName);

				//the adapter will either list all or only requested section, maybe none
				// the lm.Merge method will flatten the hierarchy (if there is one)
				// the manager needs to filter the results still (since the adapters don't filter the data),
				// before the adapter name is put in front of the keys
				ListMerger adapterList = new ListMerger();
				adapterList.Merge(adapter.ListData(adapterChildSectionName), string.Empty);
				lm.Merge(adapterList.GetList(sectionName), adapterName);
			}
			return lm.GetList();
		}

		// save all adapters
		public void Flush()
		{
			foreach (ConfigurationDataAdapter adapter in m_adapters)
			{
				adapter.Flush();
			}
		}

		// refresh all adapters
		public void Refresh()
		{
			foreach (ConfigurationDataAdapter adapter in m_adapters)
			{
				adapter.Refresh();
			}
		}
		#endregion TM Framework Methods
		#region public Methods
		public void Refresh(string adapterName)
		{
			m_adapters[adapterName].Refresh();
		}
		#endregion public Methods


		#region Properties
		public ConfigurationDataAdapterCollection Adapters{get{return m_adapters;}}
		#endregion Properties
		
		#region nested class
		// This nested class is a simple implementation of ConfigurationDataAdapter
		// that keeps its data in memory.
		// This adapter is not exposed as a public class since it has no public interface.
		private class InMemoryAdapter: ConfigurationDataAdapter
		{
			private System.Collections.Hashtable m_data;
			public InMemoryAdapter():base()
			{
				m_data = new System.Collections.Hashtable();
			}

			// retrieve singles
			//
			// params
			// 1) key
			// 2) type
			public override object GetData(string key, Type type)
			{
				return m_data[key];
			}

			// retrieve multiples
			//
			// params
			// 1) section name
			public override object ListData(string sectionName)
			{
				if (sectionName == null || sectionName == "")
				{
					return m_data;
				}
				System.Collections.Hashtable returnedData = new System.Collections.Hashtable();
				foreach (System.Collections.DictionaryEntry entry in m_data)
				{
					string key = (string)entry.Key;
					if ( key.StartsWith(sectionName))
					{
						returnedData.Add(key, entry.Value);
					}
				}
				return returnedData;
			}

			// params
			// 1) key
			// 2) valueOfKey
			public override void SetData(string key, object valueOfKey)
			{
				if (key == null) {return;}
				if (m_data.ContainsKey(key)) {m_data.Remove(key);}
				m_data.Add(key, valueOfKey);
			}
			public override void Flush(){}
			public override void Refresh(){}

			// when true, SetData can't work
			public override bool IsReadOnly {get {return false;}}
		}
		#endregion
	}
	#endregion
}
