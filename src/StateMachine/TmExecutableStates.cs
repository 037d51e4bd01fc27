using Agilent.TMFramework.ComponentModel.Exceptions;

namespace Agilent.TMFramework.ComponentModel.StateMachine
{
	#region User Transition States

	/// <summary>
	/// Pausing State for a TmExecutable. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class PausingState :  State
	{
		public const int Value = (int)TmExecutableState.Pausing;
		public const string Name = "Pausing";
		
		/// <summary>
		/// Initializes a new instance of the PausingState class
		/// with the name of Pausing.
		/// </summary>
		public PausingState() 
		{
			m_value = PausingState.Value;  
			m_name = PausingState.Name; 

			AddDirectTransition((int)TmExecutableState.Assembling);
			AddDirectTransition((int)TmExecutableState.Clearing);
			AddDirectTransition((int)TmExecutableState.Assembled);
			AddDirectTransition((int)TmExecutableState.Cleanedup);
			AddDirectTransition((int)TmExecutableState.Setup);
			AddDirectTransition((int)TmExecutableState.Paused);
			AddCleanupToErrorTransition();
			AddDirectTransition((int)TmExecutableState.Running);
			AddDirectTransition((int)TmExecutableState.Settingup);
			AddDirectTransition((int)TmExecutableState.Stopping);
			AddDirectTransition((int)TmExecutableState.Stopped);

			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmExecutable) && InDefault)
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{
						// Handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						case (int)TmExecutableState.Assembling:
						case (int)TmExecutableState.Clearing:
						case (int)TmExecutableState.Assembled:
						case (int)TmExecutableState.Cleanedup:
						case (int)TmExecutableState.Settingup:
						case (int)TmExecutableState.Setup:
						case (int)TmExecutableState.Cleaningup:
						case (int)TmExecutableState.Running:
						case (int)TmExecutableState.Paused:
						case (int)TmExecutableState.Stopping:
						case (int)TmExecutableState.Stopped:
							break;
						case (int)TmExecutableState.Error: 
							((ITmExecutable)context).Cleanup();
							break;
						default : 
							base.TransitionTo(toState,context);
							break;
					}
				}
				else
				{
					base.TransitionTo(toState,context);
				}
			}
			else
			{
				base.TransitionTo(toState,context);
			}
		}
		public override bool IsTransitionedState {get {return false;}}
		public override bool IsTransitioningState {get {return true;}}
		public override int TransitionedState {get {return (int)TmExecutableState.Paused;}}
	}
	/// <summary>
	/// Paused State for a TmExecutable. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class PausedState :  State
	{
		public const int Value = (int)TmExecutableState.Paused;
		public const string Name = "Paused";
		
		/// <summary>
		/// Initializes a new instance of the PausedState class
		/// with the name of Paused.
		/// </summary>
		public PausedState() 
		{
			m_value = PausedState.Value;  
			m_name = PausedState.Name;
			
			// Adding in extra transitions: Paused->Assembling, Paused->Clearing, Paused->Cleaningup, Paused->Running, Paused->Settingup, Paused->Stopping, Paused->Disposing
			AddDirectTransition((int)TmExecutableState.Assembling);
			AddDirectTransition((int)TmExecutableState.Clearing);
			AddDirectTransition((int)TmExecutableState.Cleaningup);
			AddDirectTransition((int)TmExecutableState.Running);
			AddDirectTransition((int)TmExecutableState.Settingup);
			AddDirectTransition((int)TmExecutableState.Stopping);
			AddCleanupToDisposeTransition();

			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmExecutable) && InDefault )
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{

					switch (toState.Value)
					{
						// Handled through AddDirectTransition (base.TransitionTo(toState,stateMachine)) just to call any pre/post transition things
						case (int)TmExecutableState.Assembling:
						case (int)TmExecutableState.Clearing:					
						case (int)TmExecutableState.Settingup:
						case (int)TmExecutableState.Cleaningup:
						case (int)TmExecutableState.Running: 
						case (int)TmExecutableState.Stopping: break; 

						case (int)TmExecutableState.Disposing :                        
							((ITmExecutable)context).Cleanup(); 
							break;
						
						default :                                    
							base.TransitionTo(toState,context);
							break;
					}
				}
				else
				{
					base.TransitionTo(toState,context);
				}
			}
			else
			{
				base.TransitionTo(toState,context);
			}
		}
		public override bool IsTransitionedState {get {return true;}}
		public override bool IsTransitioningState {get {return false;}}
		public override int TransitionedState {get {return PausedState.Value;}}
	}
	/// <summary>
	/// Stopping State for a TmExecutable. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class StoppingState :  State
	{
		public const int Value = (int)TmExecutableState.Stopping;
		public const string Name = "Stopping";
		
		/// <summary>
		/// Initializes a new instance of the StoppingState class
		/// with the name of Stopping.
		/// </summary>
		public StoppingState() 
		{
			m_value = StoppingState.Value;  
			m_name = StoppingState.Name; 
		
			AddDirectTransition((int)TmExecutableState.Stopping);
			AddDirectTransition((int)TmExecutableState.Stopped);
			AddDirectTransition((int)TmExecutableState.Setup);
			AddCleanupToErrorTransition();

			InDefault=true;
		}
		
		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmExecutable) && InDefault )
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{
						// Handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						case (int)TmExecutableState.Cleaningup:
						case (int)TmExecutableState.Stopping: 
						case (int)TmExecutableState.Stopped: 						
							break;
						case (int)TmExecutableState.Error: 
							((ITmExecutable)context).Cleanup();
							break;
						default : 
							base.TransitionTo(toState,context);
							break;
					}
				}
				else
				{
					base.TransitionTo(toState,context);
				}
			}
			else
			{
				base.TransitionTo(toState,context);
			}
		}

		public override bool IsTransitionedState {get {return false;}}
		public override bool IsTransitioningState {get {return true;}}
		public override int TransitionedState {get {return (int)TmExecutableState.Stopped;}}

	}

	/// <summary>
	/// Stopped State for a TmExecutable. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class StoppedState :  State
	{
		public const int Value = (int)TmExecutableState.Stopped;
		public const string Name = "Stopped";
		
		/// <summary>
		/// Initializes a new instance of the StoppedState class
		/// with the name of Stopped.
		/// </summary>
		public StoppedState() 
		{
			m_value = StoppedState.Value;  
			m_name = StoppedState.Name; 

			// Add the transition: Stopped->Running to allow ClearOutcome() on TmExecutable
			this.AddTransitionState(new TransitionPath((int)TmExecutableState.Running, new string[] {"ClearOutcome"}, typeof(TmExecutable)));
			AddCleanupToDisposeTransition();
			
			// Add the transition: Stopped->Clearing to allow Cleanup() on TmExecutable
			this.AddTransitionState(new TransitionPath((int)TmExecutableState.Clearing, new string[] {"Cleanup"}, typeof(TmExecutable)));

			// Add the transition: Stopped->Settingup to allow Cleanup() and ClearOutcome()
			this.AddTransitionState(new TransitionPath((int)TmExecutableState.Settingup, new string[] {"Cleanup", "ClearOutcome"}, typeof(TmExecutable)));

			// Add the transition: Stopped->Error to allow Cleanup()
			this.AddTransitionState(new TransitionPath((int)TmExecutableState.Error, new string[] {"Cleanup"}, typeof(TmExecutable)));
      
      
			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmExecutable) && InDefault )
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{					
						// Handled through AddDirectTransition, base.TransitionTo(toState,stateMachine) just to call any pre/post transition things
						case (int)TmExecutableState.Cleaningup:                                                     break;
                            
						case (int)TmExecutableState.Running:            ((ITmExecutable)context).ClearOutcome();    break;
                         
						case (int)TmExecutableState.Clearing:
						case (int)TmExecutableState.Disposing :         
						case (int)TmExecutableState.Error:			    ((ITmExecutable)context).Cleanup();         break;
							
						case (int)TmExecutableState.Settingup:          ((ITmExecutable)context).Cleanup();         ((ITmExecutable)context).ClearOutcome();	break;
                            
						default :                                       base.TransitionTo(toState,context);         break;
					}
				}
				else
				{
					base.TransitionTo(toState,context);
				}
			}
			else
			{
				base.TransitionTo(toState,context);
			}
		}

		public override bool IsTransitionedState {get {return true;}}
		public override bool IsTransitioningState {get {return false;}}
		public override int TransitionedState {get {return StoppedState.Value;}}

	}
	#endregion
}
