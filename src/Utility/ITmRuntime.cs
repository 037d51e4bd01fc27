using System;
using System.ComponentModel;
using System.Reflection;

namespace Agilent.TMFramework.ComponentModel.Utility
{
	/// <summary>
	/// Runtime view of a component and its children.
	/// </summary>
	public interface ITmRuntime
	{
		ComponentCollection ChildComponents { get; }

		TmComponentState State { get; }

		PropertyDescriptorCollection GetProperties();
		PropertyDescriptorCollection GetProperties(BindingFlags bindingFlags, Attribute[] filterAttributes);

		event TmComponentStateChangeEventHandler StateChanged;
	}
}
