/*
 * A container for ServiceAdapter components in which each component is attached to an AdapterSite,
 * and every add, remove and lookup goes through the explicit IContainer members via the Container
 * property. Two structures share the state: the sites Hashtable, keyed by site name, serves name
 * lookups and membership checks, and the AdapterComponentCollection keeps positional order for
 * indexing and MoveTo. Adding a component builds a site, stores it under its name, sets the
 * component's Site, appends it to the ordered list and then raises AdapterAdded. Removal undoes
 * these steps before it raises AdapterRemoved and clears the Site. Service requests are passed to
 * the provider given to the constructor.
 */
using System;
using System.ComponentModel;

namespace Agilent.TMFramework.ComponentModel.Services.Utility
{
    [
    DesignTimeVisible(false)
    ]
    public class AdapterCollection : MarshalByRefObject, IContainer, System.Collections.IEnumerable, IServiceProvider
    {
        public class AdapterCollectionChangedEventArgs : EventArgs
        {
            public AdapterCollectionChangedEventArgs(ServiceAdapter adapter)
            {
                this.adapter = adapter;
            }

            private ServiceAdapter adapter;
            public ServiceAdapter Adapter { get { return adapter; } }
        }

        // Summary:
        // Represents the method that handles the AdapterAdded and AdapterRemoved events
        // of an AdapterCollection.
        //
        // Parameters:
        //   sender:
        //     The source of the event.
        //
        //   e:
        //     An AdapterCollectionChangedEventArgs that holds the added or removed adapter.
        public delegate void AdapterCollectionChangedEventHandler(object sender, AdapterCollectionChangedEventArgs e);

        private AdapterComponentCollection components;
        private System.Collections.Hashtable sites;

        private IServiceProvider m_provider;

        protected AdapterCollection(IServiceProvider serviceProvider)
        {
            // The sites table has to exist before the component list is built, because the
            // AdapterComponentCollection constructor reads host.Sites to fill itself.
            sites = new System.Collections.Hashtable();
            components = new AdapterComponentCollection(this);
            m_provider = serviceProvider;
        }

        /// <summary>
        /// Disposes each contained component and then empties the name table; AdapterRemoved is not
        /// raised here.
        /// </summary>
        public void Dispose()
        {
            if (components != null)
            {
                components.Dispose();
            }
            if (sites != null)
            {
                sites.Clear();
            }
        }

        public event AdapterCollectionChangedEventHandler AdapterAdded;
        public event AdapterCollectionChangedEventHandler AdapterRemoved;

        /// <summary>
        /// Expects each contained component to be a ServiceAdapter, because the cast throws for any
        /// other type.
        /// </summary>
        private void OnAdapterAdded(System.ComponentModel.Design.ComponentEventArgs ce)
        {
            if (AdapterAdded != null)
            {
                AdapterAdded(this, new AdapterCollectionChangedEventArgs((ServiceAdapter)ce.Component));
            }
        }

        private void OnAdapterRemoved(System.ComponentModel.Design.ComponentEventArgs ce)
        {
            if (AdapterRemoved != null)
            {
                AdapterRemoved(this, new AdapterCollectionChangedEventArgs((ServiceAdapter)ce.Component));
            }
        }


        internal System.Collections.Hashtable Sites
        {
            get
            {
                return sites;
            }
        }

        /// <summary>
        /// Returns this instance typed as IContainer, so calls through it reach the explicit
        /// interface implementations below.
        /// </summary>
        internal IContainer Container
        {
            get
            {
                return this;
            }
        }

        protected void Add(ServiceAdapter adapter)
        {
            if (adapter == null)
                return;
            this.Container.Add(adapter);
        }

        protected void Add(ServiceAdapter adapter, string adapterName)
        {
            if (adapter == null)
                return;
            // A null name lets the new site generate one from the component's type in
            // GetNewComponentName.
            if (adapterName == null)
            {
                this.Container.Add(adapter);
            }
            else
            {
                this.Container.Add(adapter, adapterName);
            }
        }

        public void Remove(ServiceAdapter adapter)
        {
            if (adapter == null)
                return;
            this.Container.Remove(adapter);
        }

        /// <summary>
        /// If the adapter is not found, IndexOf gives -1, and an out-of-range index on either side
        /// makes the move a no-op in AdapterComponentCollection.MoveTo.
        /// </summary>
        public void MoveTo(ServiceAdapter adapter, int newPosition)
        {
            if (adapter == null)
                return;
            MoveToIndex(adapter, newPosition);
        }

        /// <summary>
        /// The position follows add order as changed by MoveTo, not the order of the name table.
        /// </summary>
        protected ServiceAdapter this[int i]
        {
            get
            {
                return (ServiceAdapter)this.Container.Components[i];
            }
        }

        protected ServiceAdapter this[string adapterName]
        {
            get
            {
                // Resolved through the sites table, so an unknown name yields null.
                return (ServiceAdapter)this.Container.Components[adapterName];
            }
        }

        public int Count
        {
            get
            {
                return this.Container.Components.Count;
            }
        }

        public System.Collections.IEnumerator GetEnumerator() { return this.Container.Components.GetEnumerator(); }

        #region IContainer Members

        ComponentCollection System.ComponentModel.IContainer.Components
        {
            get
            {
                if (components == null)
                {
                    // A rebuilt list is filled from the sites table's values, so its order follows
                    // Hashtable enumeration.
                    components = new AdapterComponentCollection(this);
                }
                return components;
            }
        }

        void System.ComponentModel.IContainer.Add(IComponent component)
        {
            Container.Add(component, null);
        }

        void System.ComponentModel.IContainer.Add(IComponent component, string name)
        {
            if (component == null)
            {
                return;
            }
            ISite site = component.Site;

            // A component already sited here is only renamed, and CheckName throws if the new name
            // is empty or already used.
            if (site != null && site.Container == this)
            {
                if (name != null && !name.Equals(site.Name))
                {
                    CheckName(name);
                    site.Name = name;
                }
            }
            else
            {
                System.ComponentModel.Design.ComponentEventArgs ce = new System.ComponentModel.Design.ComponentEventArgs(component);
                AdapterSite newSite = new AdapterSite(this, name);
                // SetComponent must run before the table insert, because it fills in a generated
                // name when none was given.
                newSite.SetComponent(component);

                sites[newSite.Name] = newSite;

                component.Site = newSite;

                if (components != null)
                {
                    components.Add(newSite);
                }
                
                OnAdapterAdded(ce);
            }
        }

        /// <summary>
        /// The ContainsValue check makes removal a no-op for components whose site is not
        /// registered in this collection.
        /// </summary>
        void System.ComponentModel.IContainer.Remove(IComponent component)
        {
            if (component == null)
                return;
            ISite site = component.Site;
            if (!sites.ContainsValue(site))
                return;

            if (site != null && site.Container == this)
            {
                if (site is AdapterSite)
                {
                    System.ComponentModel.Design.ComponentEventArgs ce = new System.ComponentModel.Design.ComponentEventArgs(component);

                    sites.Remove(site.Name);

                    if (components != null)
                    {
                        components.Remove(site);
                    }

                    // Exceptions from AdapterRemoved handlers are swallowed, so the component's
                    // Site is still cleared afterwards.
                    try
                    {
                        OnAdapterRemoved(ce);
                    }
                    //catch and ignore any exceptions in the event handler....
                    catch (Exception){}
                    component.Site = null;
                }
            }
        }
        #endregion

        public void Clear()
        {
	        // Each successful Remove shrinks the list by one, so index 0 always holds the next
	        // adapter; AdapterRemoved fires once per adapter.
	        while( this.Container.Components.Count > 0 )
	        {
		        this.Container.Remove(this.Container.Components[0]);
	        }
        }

        /// <summary>
        /// Leading capitals are lowered up to the last capital that comes before a lowercase
        /// letter. For example, XMLPort gives x, m and l, then P is followed by o and the rest is
        /// copied, so the result is xmlPort. ServiceAdapter gives serviceAdapter.
        /// </summary>
        internal string GetNewComponentName(Type compClass)
        {
            // Format: a component of type Foo.Bar is named "bar1", "bar2", "bar3", etc.
            string compPrefix = compClass.Name;

            // lower-case the leading capitals of the class name
            System.Text.StringBuilder sb = new System.Text.StringBuilder(compPrefix.Length);
            for (int idx = 0; idx < compPrefix.Length; idx++)
            {
                if (Char.IsUpper(compPrefix[idx]) && (((idx == 0) || (idx == (compPrefix.Length - 1))) || Char.IsUpper(compPrefix[idx + 1])))
                {
                    sb.Append(Char.ToLower(compPrefix[idx]));
                }
                else
                {
                    sb.Append(compPrefix.Substring(idx));
                    break;
                }
            }

            compPrefix = sb.ToString();

            int number = 1;
            string compName = compPrefix + number.ToString();
            // Counts up from 1 until the name indexer, which reads the sites table, finds no
            // component, so gaps left by removals are reused first.
            while (this.Container.Components[compName] != null)
            {
                number++;
                compName = compPrefix + number.ToString();
            }
            return compName;
        }

        /// <summary>
        /// Throws a plain Exception for a null or empty name or for one already in use.
        /// </summary>
        private void CheckName(string name)
        {
            if (name == null || name.Length == 0)
            {
                throw new Exception("Components must have a name");
            }

            if (this.Container.Components[name] != null)
            {
                throw new Exception("We already have an adapter named " + name);
            }
        }

        /// <summary>
        /// Design mode is true only when the provider supplies an IDesignerHost.
        /// </summary>
        internal bool IsDesignMode()
        {
            return (((IServiceProvider)this).GetService(typeof(System.ComponentModel.Design.IDesignerHost)) != null);
        }

        protected void MoveToIndex(ServiceAdapter adapter, int newPosition)
        {
            components.MoveTo(IndexOf(adapter), newPosition);
        }

        /// <summary>
        /// Linear scan by reference over the ordered list; returns -1 when the adapter is absent.
        /// </summary>
        public int IndexOf(ServiceAdapter adapter)
        {
            for (int i = 0; i < this.Count; i++)
                if (this[i] == adapter)
                    return i;
            return -1;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
           // Without a provider every service request yields null.
           if (m_provider != null)
					       return m_provider.GetService(serviceType);
           return null;
        }
    }
}
