using System;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Service manager that holds the services of the TM Framework; a service manager answers it with itself.
	/// </summary>
	public interface ITmServiceManager : IServiceProvider
	{
	}
}
