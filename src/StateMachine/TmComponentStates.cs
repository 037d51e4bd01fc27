using Agilent.TMFramework.ComponentModel.Exceptions;

namespace Agilent.TMFramework.ComponentModel.StateMachine
{
	#region User Transition States
	/// <summary>
	/// UnAssembled State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class UnAssembledState :  State
	{
		public const int Value = (int)TmComponentState.UnAssembled;
		public const string Name = "UnAssembled";

		/// <summary>
		/// Initializes a new instance of the UnAssembledState class
		/// with the name of UnAssembled.
		/// </summary>
		public UnAssembledState() 
		{
			m_value = UnAssembledState.Value;  
			m_name = UnAssembledState.Name;

			AddDirectTransition((int)TmComponentState.Assembling);
			AddDirectTransition((int)TmComponentState.Disposing);
				
			// Add the transition: UnAssembled->Settingup to allow Assemble() on ITmComponent
			this.AddTransitionState(new TransitionPath((int)TmComponentState.Settingup, new string[] {"Assemble"}, typeof(ITmComponent)));

			// Add the transition: UnAssembled->Running to allow Assemble() and Setup() on ITmComponent
			this.AddTransitionState(new TransitionPath((int)TmComponentState.Running, new string[] {"Assemble", "Setup"}, typeof(ITmComponent)));
     

			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent) && InDefault)
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{
						case (int)TmComponentState.Settingup : ((ITmComponent)context).Assemble(); break;
						case (int)TmComponentState.Running :     ((ITmComponent)context).Setup(); if(context is TmExecutable) ((TmExecutable)context).SetupAbortCheck(); break;

						case (int)TmComponentState.Disposing: 
						case (int)TmComponentState.Assembling:  break; /// handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						default : base.TransitionTo(toState,context);break;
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
		public override int TransitionedState {get {return UnAssembledState.Value;}}

	}

	/// <summary>
	/// Assembling State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class AssemblingState :  State
	{
		public const int Value = (int)TmComponentState.Assembling;
		public const string Name = "Assembling";
		
		/// <summary>
		/// Initializes a new instance of the AssemblingState class
		/// with the name of Assembling.
		/// </summary>
		public AssemblingState() 
		{
			m_value = AssemblingState.Value;  
			m_name = AssemblingState.Name; 
		
			AddDirectTransition((int)TmComponentState.Assembled);
			AddDirectTransition((int)TmComponentState.Error);

			InDefault=true;
		}

		public override bool IsTransitionedState {get {return false;}}
		public override bool IsTransitioningState {get {return true;}}
		public override int TransitionedState {get {return (int)TmComponentState.Assembled;}}

		public override void TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent)  && InDefault)
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{						
						case (int)TmComponentState.Assembled:
						case (int)TmComponentState.Error:  break; /// handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						default : base.TransitionTo(toState,context);break;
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
	}

	/// <summary>
	/// Assembled State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class AssembledState :  State
	{
		public const int Value = (int)TmComponentState.Assembled;
		public const string Name = "Assembled";

		/// <summary>
		/// Initializes a new instance of the AssembledState class
		/// with the name of Assembled.
		/// </summary>
		public AssembledState() 
		{
			m_value = AssembledState.Value;  
			m_name = AssembledState.Name;
				
			AddDirectTransition((int)TmComponentState.Settingup);
			AddDirectTransition((int)TmComponentState.Clearing);
			AddDirectTransition((int)TmComponentState.Disposing);
			
			// Add transition: Assembled->Running to allow Setup() on ITmComponent
			this.AddTransitionState(new TransitionPath((int)TmComponentState.Running, new string[] {"Setup"}, typeof(ITmComponent)));

			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent) && InDefault )
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{

					switch (toState.Value)
					{
						case (int)TmComponentState.Running    : ((ITmComponent)context).Setup();if(context is TmExecutable) ((TmExecutable)context).SetupAbortCheck(); break;

						case (int)TmComponentState.Disposing : 				
						case (int)TmComponentState.Clearing: 
						case (int)TmComponentState.Settingup:  break;//handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						default : base.TransitionTo(toState,context);break;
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
		public override int TransitionedState {get {return AssembledState.Value;}}

	}
		
	
	/// <summary>
	/// Settingup State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class SettingupState : State
	{
		public const int Value = (int)TmComponentState.Settingup;
		public const string Name = "Settingup";
		
		/// <summary>
		/// Initializes a new instance of the SettingupState class
		/// with the name of Settingup.
		/// </summary>
		public SettingupState() 
		{
			m_value = SettingupState.Value;  
			m_name = SettingupState.Name; 
		
			AddDirectTransition((int)TmComponentState.Setup);

			AddCleanupToErrorTransition();

			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent)  && InDefault)
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{						
						case (int)TmComponentState.Setup :
						case (int)TmComponentState.Cleaningup:  break;//handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						case (int)TmComponentState.Error: ((ITmComponent)context).Cleanup();break;
						default : base.TransitionTo(toState,context);break;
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
		public override int TransitionedState {get {return (int)TmComponentState.Setup;}}
	}
		
	/// <summary>
	/// Setup State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class SetupState : State
	{
		public const int Value = (int)TmComponentState.Setup;
		public const string Name = "Setup";
		
		/// <summary>
		/// Initializes a new instance of the SetupState class
		/// with the name of Setup.
		/// </summary>
		public SetupState() 
		{
			m_value = SetupState.Value;  
			m_name = SetupState.Name;
		
			AddDirectTransition((int)TmComponentState.Running);
			AddTransitionState(new TransitionPath((int)TmComponentState.Clearing, new string[] {"Cleanup"}, typeof(ITmComponent)));

			AddCleanupToDisposeTransition();
			
			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent) && InDefault)
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{
						case (int)TmComponentState.Cleaningup :
						case (int)TmComponentState.Running : break; 

						case (int)TmComponentState.Disposing : 
						case (int)TmComponentState.Clearing: ((ITmComponent)context).Cleanup(); break;
						default : base.TransitionTo(toState,context);break;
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
		public override int TransitionedState {get {return (int)TmComponentState.Setup;}}

	}
	

	/// <summary>
	/// Running State for a ITmComponent. Instrument/System/whatever is actually running at this stage.
	/// </summary>
	public class RunningState : State
	{
		public const int Value = (int)TmComponentState.Running;
		public const string Name = "Running";
		
		/// <summary>
		/// Initializes a new instance of the RunningState class
		/// with the name of Running.
		/// </summary>
		public RunningState() 
		{
			m_value = RunningState.Value;  
			m_name = RunningState.Name;

			AddCleanupToErrorTransition();

		}



		public override bool IsTransitionedState {get {return false;}}
		public override bool IsTransitioningState {get {return true;}}
		public override int TransitionedState {get {return (int)TmExecutableState.Stopped;}}

	}

	/// <summary>
	/// Cleaningup State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class CleaningupState :  State
	{
		public const int Value = (int)TmComponentState.Cleaningup;
		public const string Name = "Cleaningup";

		/// <summary>
		/// Initializes a new instance of the CleaningupState class
		/// with the name of Cleaningup.
		/// </summary>
		public CleaningupState() 
		{
			m_value = CleaningupState.Value;  
			m_name = CleaningupState.Name;
			
			AddDirectTransition((int)TmComponentState.Cleanedup);
			AddDirectTransition((int)TmComponentState.Error);

			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent) && InDefault )
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{
						case (int)TmComponentState.Cleanedup:
						case (int)TmComponentState.Error:  break; //handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						default : base.TransitionTo(toState,context);break;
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
		public override int TransitionedState {get {return (int)TmComponentState.Cleanedup;}}

	}
		
	/// <summary>
	/// Cleanedup State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class CleanedupState :  State
	{
		public const int Value = (int)TmComponentState.Cleanedup;
		public const string Name = "Cleanedup";
		
		/// <summary>
		/// Initializes a new instance of the CleanedupState class
		/// with the name of Cleanedup.
		/// </summary>
		public CleanedupState() 
		{
			m_value = CleanedupState.Value;  
			m_name = CleanedupState.Name;
		
			// add in transitions of: Cleanedup->Error, Cleanedup->Clearing, Cleanedup->Disposing, Cleanedup->Settingup
			AddDirectTransition((int)TmComponentState.Error);
			AddDirectTransition((int)TmComponentState.Clearing);
			AddDirectTransition((int)TmComponentState.Disposing);
			AddDirectTransition((int)TmComponentState.Settingup);

			
			// Add the transition: Cleanedup->Running to allow Setup() on ITmComponent
			this.AddTransitionState(new TransitionPath((int)TmComponentState.Running, new string[] {"Setup"}, typeof(ITmComponent)));
			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent) && InDefault )
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{
						case (int)TmComponentState.Running: ((ITmComponent)context).Setup();break;

						case (int)TmComponentState.Disposing:
						case (int)TmComponentState.Clearing:
						case (int)TmComponentState.Settingup:
						case (int)TmComponentState.Error: break; //handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						default : base.TransitionTo(toState,context);break;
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
		public override int TransitionedState {get {return (int)TmComponentState.Cleanedup;}}
	}
		
	/// <summary>
	/// Error State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class ErrorState :  State
	{
		public const int Value = (int)TmComponentState.Error;
		public const string Name = "Error";

		/// <summary>
		/// Initializes a new instance of the ErrorState class
		/// with the name of Error.
		/// </summary>
		public ErrorState() 
		{
			m_value = ErrorState.Value;  
			m_name = ErrorState.Name;
			 
			AddDirectTransition((int)TmComponentState.Disposing);
			AddDirectTransition((int)TmComponentState.Clearing);

		}



		public override bool IsTransitionedState {get {return true;}}
		public override bool IsTransitioningState {get {return false;}}
		public override int TransitionedState {get {return ErrorState.Value;}}

	}
	
	/// <summary>
	/// Clearing State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class ClearingState :  State
	{
		public const int Value = (int)TmComponentState.Clearing;
		public const string Name = "Clearing";
		
		/// <summary>
		/// Initializes a new instance of the ClearingState class
		/// with the name of Clearing.
		/// </summary>
		public ClearingState() 
		{
			m_value = ClearingState.Value;  
			m_name = ClearingState.Name;

			AddDirectTransition((int)TmComponentState.Assembled);
			AddDirectTransition((int)TmComponentState.UnAssembled);

			AddDirectTransition((int)TmComponentState.Error);

			InDefault=true;
		}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent)  && InDefault )
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{						
						case (int)TmComponentState.UnAssembled:					
						case (int)TmComponentState.Assembled: 
						case (int)TmComponentState.Error:   break;//handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						default : base.TransitionTo(toState,context);break;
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
		public override int TransitionedState {get {return (int)TmComponentState.Assembled;}}
	}


	/// <summary>
	/// Disposing State for a ITmComponent. Primarily, as time goes on we need to keep track of localization between where we are
	/// and where we want to transition to.
	/// </summary>
	public class DisposingState :  State
	{
		public const int Value = (int)TmComponentState.Disposing;
		public const string Name = "Disposing";
		
		/// <summary>
		/// Initializes a new instance of the DisposingState class
		/// with the name of Disposing.
		/// </summary>
		public DisposingState() 
		{
			m_value = DisposingState.Value;  
			m_name = DisposingState.Name; 
		
			AddDirectTransition(Value);

			InDefault=true;
		}
		public override bool IsTransitionedState {get {return false;}}
		public override bool IsTransitioningState {get {return true;}}
		public override int TransitionedState {get {return (int)TmComponentState.UnAssembled;}}

		public override void  TransitionTo(State toState, object context)
		{
			if ( (context is ITmComponent) && InDefault)
			{
				if (m_transitionToStates.ContainsKey(toState.Value))
				{
					switch (toState.Value)
					{
						
						case DisposingState.Value : break;//handled through AddDirectTransition (base.TransitionTo(toState,stateMachine); //just to call any pre/post transition things
						default :base.TransitionTo(toState,context);break;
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
	}
	#endregion
}
