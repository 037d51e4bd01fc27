using System;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Result of a run.
	/// </summary>
	public enum Outcome
	{
		NotRun = 0,
		Incomplete = 1,
		Complete = 2,
		Pass = 3,
		ProbablyPass = 4,
		Indeterminate = 5,
		ProbablyFail = 6,
		Fail = 7,
		Error = 8,
		Abort = 9,
	}

	/// <summary>
	/// Kinds of requests a pause point reacts to.
	/// </summary>
	[Flags]
	public enum PausePointKind
	{
		None = 0,
		Pause = 1,
		Stop = 2,
		Abort = 4,
		All = 7,
	}

	public enum PublishActions
	{
		DoNotPublish = 0,
		Publish = 1,
		Inherited = 3,
		NotifyOnChange = 5,
		InheritedAndNotifyOnChange = 7,
	}

	/// <summary>
	/// Lifecycle states of a component.
	/// </summary>
	public enum TmComponentState
	{
		UnAssembled = 100,
		Assembling = 200,
		Assembled = 400,
		Settingup = 600,
		Setup = 700,
		Running = 900,
		Cleaningup = 800,
		Cleanedup = 500,
		Error = 1000,
		Clearing = 300,
		Disposing = 50,
	}

	/// <summary>
	/// Lifecycle states of an executable component.
	/// </summary>
	public enum TmExecutableState
	{
		UnAssembled = 100,
		Assembling = 200,
		Assembled = 400,
		Settingup = 600,
		Setup = 700,
		Running = 900,
		Pausing = 910,
		Paused = 920,
		Stopping = 930,
		Stopped = 960,
		Cleaningup = 800,
		Cleanedup = 500,
		Error = 1000,
		Clearing = 300,
		Disposing = 50,
	}
}
