using System;

namespace Agilent.TMFramework.ComponentModel.Utility
{

	#region TmExecutableChildStateChangeEventArgs
	/// <summary>
	/// Provides data for the StateChange event.
	/// </summary>
	[Serializable()] 
	public class TmExecutableChildStateChangeEventArgs : TmChildStateChangeEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the TmExecutableChildStateChangeEventArgs class.
		/// </summary>
		/// <param name="childObject">Object that changed states.</param>
		/// <param name="previousState">The state before the change took place.</param>
		/// <param name="toState">The state the component is in after the change took palce.</param>
		public TmExecutableChildStateChangeEventArgs(ITmExecutable childObject , TmExecutableState previousState, TmExecutableState toState):base(childObject, (int)previousState, (int) toState)
		{
	
		}

		/// <summary>
		/// Gets the child object that is in the state retrieved by the EventArgs property State
		/// </summary>
		public new ITmExecutable ChildObject	{	get	{	return base.ChildObject as ITmExecutable;}}

		/// <summary>
		/// Gets the of state of the TmComponent before the change.
		/// </summary>
		public new TmExecutableState PreviousState	{	get	{	return (TmExecutableState)base.PreviousState;	} }

		/// <summary>
		/// Gets the of state of the TmComponent after the change
		/// </summary>
		public new TmExecutableState State{get{return (TmExecutableState)base.State;}}
	}
	#endregion
}
