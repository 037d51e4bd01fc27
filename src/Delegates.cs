/*
 * Declares the handler signatures for component and executable state changes, pause completion and
 * child state changes; each takes a sender and an event-arguments object.
 */
namespace Agilent.TMFramework.ComponentModel
{
	public delegate void TmComponentStateChangeEventHandler(object sender, TmComponentStateChangeEventArgs data);

	public delegate void TmExecutableStateChangeEventHandler(object sender, TmExecutableStateChangeEventArgs data);
}

namespace Agilent.TMFramework.ComponentModel.Utility
{
	public delegate void PauseCompleteEventHandler(object sender, PauseCompleteEventArgs e);

	public delegate void TmChildStateChangeEventHandler(object sender, TmChildStateChangeEventArgs data);
}
