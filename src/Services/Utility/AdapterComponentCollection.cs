using System;
using System.ComponentModel;

namespace Agilent.TMFramework.ComponentModel.Services.Utility
{
	internal class AdapterComponentCollection : ComponentCollection
	{
        private AdapterCollection host;

        internal AdapterComponentCollection(AdapterCollection host) : base(new IComponent[0])
		{
			this.host = host;
			if (host.Sites != null) 
			{
				foreach (ISite site in host.Sites.Values) 
				{
					InnerList.Add(site.Component);
				}
			}
        }

        /// <summary>
        ///     Retrieves the component with the specified name.  If the component
        ///     is not found then null is returned.
        /// </summary>
        /// <param name="name">The name of the component to retrieve.</param>
        public override IComponent this[string name] 
        {
            get 
            {
                if (name == null) {
                    return null;
                }
                if (name.Length == 0) {
                    return null;
                }

                ISite site = (ISite) host.Sites[name];
                if (site != null)
                {
                    return site.Component;
                }
                return null;
            }
        }
        

        // Summary:
        // Adds the component of the given site to the end of the list.
        internal void Add(ISite site)
        {
            InnerList.Add(site.Component);
        }

        // Summary:
        //     Disposes all components in the list and empties it.
        internal void Dispose()
        {
            if (InnerList == null)
            {
                return;
            }

            int count = InnerList.Count;
            System.Collections.ArrayList adapters = new System.Collections.ArrayList();

            for (int i = 0; i < count; i++)
            {
                adapters.Add(this[i]);
            }

            foreach (IDisposable adapter in adapters)
            {
                if (adapter != null)
                {
                    adapter.Dispose();
                }
            }

            adapters.Clear();
            InnerList.Clear();
        }

        // Summary:
        // Removes the component of the given site from the list.
        internal void Remove(ISite site)
        {
            InnerList.Remove(site.Component);
        }

        internal void MoveTo(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex)
                return;
            if (oldIndex < 0 || newIndex < 0 || oldIndex >= Count || newIndex >= Count)
                return;
            object value = InnerList[oldIndex];
            InnerList.RemoveAt(oldIndex);
            InnerList.Insert(newIndex, value);
        }
	}
}
