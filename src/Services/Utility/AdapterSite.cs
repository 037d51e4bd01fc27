/*
 * Attaches one component to an AdapterCollection and holds its name and a per-site key/value
 * dictionary. The Name setter keeps the host's Sites table in step by re-keying the entry.
 * GetService answers IDictionaryService and IExtenderListService with the site itself and passes
 * all other requests to the host's provider.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

using Agilent.TMFramework.ComponentModel;

namespace Agilent.TMFramework.ComponentModel.Services.Utility
{
	internal class AdapterSite : ISite, IServiceProvider, IDictionaryService, IExtenderListService
	{
		private IComponent m_component;
		private AdapterCollection m_host;
		private string m_name;
		private Hashtable m_dictionary;

		/// <summary>
		/// The name may be null; SetComponent then generates one from the component's type.
		/// </summary>
		internal AdapterSite(AdapterCollection host, string name) 
		{
			m_host = host;
			m_component = null;
			m_name = name;
			
			// IDictionaryService support
			m_dictionary = new Hashtable();
		}	
		
		// IServiceProvider support
		public object GetService(Type service) 
		{
            if (service == typeof(System.ComponentModel.Design.IDictionaryService))
            {
                return this;
            }

            if (service == typeof(System.ComponentModel.Design.IExtenderListService))
            {
                return this;
            }

			return ((IServiceProvider)m_host).GetService(service);
		}

		public IComponent Component 
		{
			get 
			{
				return m_component;
			}
		}
		
		public IContainer Container 
		{
			get 
			{
				return m_host.Container;
			}
		}

		public string Name
		{
			get 
			{
				return m_name;
			}
			set 
			{
				if (value == null) 
				{
					throw new ArgumentException(SR.GetString(SR.ArgumentUnexpectedlyNull, "Name"));
				}
				// Setting the current name again returns early without touching the host table.
				if (value.Equals(m_name))
				{
					return;
				}
				// The old key must be removed before m_name changes. Renaming serviceAdapter1 to
				// main drops the serviceAdapter1 entry and stores the site under main, overwriting
				// any entry already there, since uniqueness is checked by the caller through
				// CheckName.
				m_host.Sites.Remove(m_name);
				m_name = value;
				m_host.Sites[m_name] = this;
			}
		}

		public bool DesignMode 
		{
			get 
			{
				return m_host.IsDesignMode();
			}
		}

		/// <summary>
		/// The component must be non-null when no name was given, because its type is needed to
		/// generate one.
		/// </summary>
		internal void SetComponent(IComponent component) 
		{
			m_component = component;
			if (m_name == null) 
			{
				m_name = m_host.GetNewComponentName(m_component.GetType());
			}
		}

		/// <summary>
		/// Changes the name without re-keying the host's Sites table, unlike the Name setter.
		/// </summary>
		internal void SetName(string newName)
		{
			m_name = newName;
		}

		object IDictionaryService.GetValue(object key) 
		{
			return m_dictionary[key];
		}
				
		void IDictionaryService.SetValue(object key, object value) 
		{
			m_dictionary[key] = value;
		}
		
		object IDictionaryService.GetKey(object value) 
		{
			// Linear scan using object.Equals that returns the first matching key in Hashtable
			// order, or null if none matches.
			foreach(DictionaryEntry de in m_dictionary) 
			{
				if (object.Equals(de.Value, value)) 
				{
					return de.Key;
				}
			}
			return null;
		}

        System.ComponentModel.IExtenderProvider[] System.ComponentModel.Design.IExtenderListService.GetExtenderProviders()
        {
            // Reports no extender providers by returning null.
            return null;
        }
	}
}
