using System;

namespace Agilent.TMFramework.ComponentModel.Utility
{

	#region ChildComponentStateChange
	/// <summary>
	/// Provides data for the StateChange event.
	/// </summary>
	[Serializable()] 
	public class TmChildStateChangeEventArgs : EventArgs
	{
		int m_previousState;
		int m_state;
		object m_childObject;

		/// <summary>
		/// Initializes a new instance of the TmChildStateChangeEventArgs class.
		/// </summary>
		/// <param name="previousState">The state before the change took place.</param>
		/// <param name="toState">The state the component is in after the change took palce.</param>
		public TmChildStateChangeEventArgs(object childObject , int previousState, int toState)
		{
			m_childObject = childObject;
			m_previousState = previousState;
			m_state = toState;
		}

		/// <summary>
		/// Gets the of state of the TmComponent that changed state because of derivability.
		/// </summary>
		public object ChildObject	{	get	{	return m_childObject;}}

		/// <summary>
		/// Gets the of state of the TmComponent before the change.
		/// </summary>
		public int PreviousState	{	get	{	return m_previousState;	} }

		/// <summary>
		/// Gets the of state of the TmComponent after the change
		/// </summary>
		public int State{get{return m_state;}}
	}

	/// <summary>
	/// Provides data for the StateChange event.
	/// </summary>
	[Serializable()] 
	public class TmComponentChildStateChangeEventArgs : TmChildStateChangeEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the TmComponentStateChangeEventArgs class.
		/// </summary>
		/// <param name="previousState">The state before the change took place.</param>
		/// <param name="toState">The state the component is in after the change took palce.</param>
		public TmComponentChildStateChangeEventArgs(ITmComponent childObject , TmComponentState previousState, TmComponentState toState):base(childObject, (int)previousState, (int) toState)
		{
	
		}

		/// <summary>
		/// Gets the child object that is in the state retrieved by the EventArgs property State
		/// </summary>
		public new ITmComponent ChildObject	{	get	{	return base.ChildObject as ITmComponent;}}

		/// <summary>
		/// Gets the of state of the TmComponent before the change.
		/// </summary>
		public new TmComponentState PreviousState	{	get	{	return (TmComponentState)base.PreviousState;	} }

		/// <summary>
		/// Gets the of state of the TmComponent after the change
		/// </summary>
		public new TmComponentState State{get{return (TmComponentState)base.State;}}
	}

	#endregion

}
