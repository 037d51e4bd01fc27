/*
 * Callbacks for own and child state changes; the executable variant adds an overload that takes
 * executable state arguments.
 */
namespace Agilent.TMFramework.ComponentModel
{
	public interface ITmComponentCallback
	{
		void StateChanged(TmComponentStateChangeEventArgs state);

		void ChildStateChanged(TmComponentState state);
	}

	public interface ITmExecutableCallback : ITmComponentCallback
	{
		void StateChanged(TmExecutableStateChangeEventArgs stateArgs);
	}
}
