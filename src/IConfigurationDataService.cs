using System;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Service for reading and writing configuration data.
	/// </summary>
	public interface IConfigurationDataService
	{
		object GetData(object caller, string key, object defaultValue);
		object GetData(object caller, string key, Type type);
		void SetData(object caller, string key, object valueOfKey);
	}
}
