using System;
using Agilent.TMFramework.ComponentModel.Services.Utility;


namespace Agilent.TMFramework.ComponentModel.Services.Data
{
	#region ConfigurationDataAdapter
	public abstract class ConfigurationDataAdapter: ServiceAdapter
	{
		// params
		// 1) key
		// 2) type
		public abstract object GetData(string key, Type type);
		
		// params
		// 1) section name
		public abstract object ListData(string sectionName);
		
		// params
		// 1) key
		// 2) valueOfKey
		public abstract void SetData(string key, object valueOfKey);
		public abstract void Flush();
		public abstract void Refresh();

		// when true, SetData can't work
		public abstract bool IsReadOnly {get;}
	}
	#endregion

}
