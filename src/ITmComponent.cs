/*
 * Defines the contract for a disposable framework component: lifecycle calls to assemble, clear,
 * set up and clean up, a readable state, a settable reporting name and locator, and events for its
 * own and its children's state changes.
 */
using System;
using System.ComponentModel;

using Agilent.TMFramework.ComponentModel.Utility;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Component with an assemble/setup/cleanup lifecycle.
	/// </summary>
	public interface ITmComponent : IComponent, IDisposable
	{
		void Assemble();
		void Clear();
		void Setup();
		void Cleanup();

		TmComponentState State { get; }

		string ReportingName { get; set; }

		string Locator { get; set; }

		event TmComponentStateChangeEventHandler StateChanged;
		event TmChildStateChangeEventHandler ChildStateChanged;
	}
}
