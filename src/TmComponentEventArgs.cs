using System;
using Agilent.TMFramework.ComponentModel.Utility;

namespace Agilent.TMFramework.ComponentModel
{

	#region TmComponent's Event Argument 

	/// <summary>
	/// Provides data for the StateChange event.
	/// </summary>
	[Serializable()] 
	public class TmComponentStateChangeEventArgs: EventArgs
	{
		private TmComponentState m_previousState;
		private TmComponentState m_state;

		/// <summary>
		/// Initializes a new instance of the TmComponentStateChangeEventArgs class.
		/// </summary>
		/// <param name="previousState">The state before the change took place.</param>
		/// <param name="toState">The state the component is in after the change took palce.</param>
		public TmComponentStateChangeEventArgs(TmComponentState previousState, TmComponentState toState)
		{
			m_previousState = previousState;
			m_state = toState;
		}

		/// <summary>
		/// Initializes a new instance of the TmComponentStateChangeEventArgs class.
		/// </summary>
		/// <param name="previousStateValue">The state machine state before the change took place.</param>
		/// <param name="toStateValue">The state machine state the component is after change took place.</param>
		public TmComponentStateChangeEventArgs(int previousStateValue, int toStateValue)
		{
			m_previousState = (TmComponentState)previousStateValue;
			m_state = (TmComponentState)toStateValue;
		}

		/// <summary>
		/// Gets the of state of the TmComponent before the change.
		/// </summary>
		public TmComponentState PreviousState
		{
			get	{return m_previousState;}
		}

		/// <summary>
		/// Gets the of state of the TmComponent after the change
		/// </summary>
		public TmComponentState State
		{
			get	{return m_state;}
		}
	}
	#endregion
}
