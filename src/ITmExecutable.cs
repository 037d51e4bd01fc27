using System;
using System.ComponentModel;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Component that can be run, paused, resumed, stopped and aborted.
	/// </summary>
	public interface ITmExecutable : ITmComponent, IComponent, IDisposable
	{
		void Run();
		void Stop();
		void Pause();
		void Abort();
		void Resume();

		new TmExecutableState State { get; }

		Outcome Outcome { get; }

		void ClearOutcome();

		bool AutoCleanup { get; set; }

		new event TmExecutableStateChangeEventHandler StateChanged;
	}
}
