using System;
using Agilent.TMFramework.ComponentModel.Utility;

namespace Agilent.TMFramework.ComponentModel
{

	#region TmExecutable's Event Argument 

	/// <summary>
	/// Provides data for the StatusChange event.
	/// </summary>
	[Serializable()] 
	public class TmExecutableStateChangeEventArgs: EventArgs
	{
		private TmExecutableState m_previousState;
		private TmExecutableState m_state;

		/// <summary>
		/// Initializes a new instance of the TmExecutableStatusChangeEventArgs class.
		/// </summary>
		/// <param name="previousState">The state before the change took place.</param>
		/// <param name="toState">The state the component is in after the change took place.</param>
		public TmExecutableStateChangeEventArgs(TmExecutableState previousState, TmExecutableState toState)
		{
			m_previousState = previousState;
			m_state = toState;
		}

		/// <summary>
		/// Initializes a new instance of the TmExecutableStatusChangeEventArgs class.
		/// </summary>
		/// <param name="previousStateValue">The state machine state before the change took place.</param>
		/// <param name="toStateValue">The state machine state the component is after change took place.</param>
		public TmExecutableStateChangeEventArgs(int previousStateValue, int toStateValue)
		{
			m_previousState = (TmExecutableState)previousStateValue;
			m_state = (TmExecutableState)toStateValue;
		}

		/// <summary>
		/// Gets the of state of the TmComponent before the change.
		/// </summary>
		public TmExecutableState PreviousState
		{
			get	{return m_previousState;}
		}

		/// <summary>
		/// Gets the of state of the TmComponent after the change
		/// </summary>
		public TmExecutableState State
		{
			get	{return m_state;}
		}
	}
	#endregion
}
