using System;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Agilent.TMFramework.ComponentModel.Utility;
using Agilent.TMFramework.ComponentModel.Exceptions;
using Agilent.TMFramework.ComponentModel.StateMachine;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Elementary class for a dynamically sequenced component.
	/// </summary>
	public class TmExecutable : TmComponent, ITmExecutable, IServiceProvider
	{
		#region Member Declarations

		private bool m_pauseRequested;
		private bool m_stopRequested;
		private bool m_abortRequested;
		private Outcome m_outcome;

		private bool m_autoCleanup = true;

		private PauseProvider m_pauseProvider;

		private static System.Collections.Hashtable m_executableStates = new System.Collections.Hashtable();

		private State m_stateBeforePausing;

		#endregion

		#region Constructors

		/// Constructor for use by the forms designer. User code should not call this constructor.
		public TmExecutable(IContainer container) : base(container)
		{
			m_pauseProvider = new PauseProvider(this,(IPauseService)base.GetService(typeof(IPauseService)));
			m_pauseProvider.PauseCompleted += new PauseCompleteEventHandler(PauseCompleted);
		}

        /// Constructor for use by user explicitly.
        public TmExecutable()
		{
			m_pauseProvider = new PauseProvider(this,(IPauseService)base.GetService(typeof(IPauseService)));
			m_pauseProvider.PauseCompleted += new PauseCompleteEventHandler(PauseCompleted);
		}

		#endregion
		#region Properties
		/// <summary>
		/// Whether a pause has been requested.
		/// </summary>
		[PublishAction(PublishActions.DoNotPublish)]
		protected bool PauseRequested
		{
			get
			{
				return m_pauseRequested;
			}
			set
			{
				m_pauseRequested = value;
			}
		}

		/// <summary>
		/// Whether an abort has been requested.
		/// </summary>
		[PublishAction(PublishActions.DoNotPublish)]
		protected bool AbortRequested
		{
			get
			{
				return m_abortRequested;
			}
			set
			{
				m_abortRequested = value;
			}
		}

		/// <summary>
		/// Whether a stop has been requested.
		/// </summary>
		[PublishAction(PublishActions.DoNotPublish)]
		protected bool StopRequested
		{
			get
			{
				return m_stopRequested;
			}
			set
			{
				m_stopRequested = value;
			}
		}

		/// <summary>
		/// State that the component is in.
		/// </summary>
		[PublishAction(PublishActions.DoNotPublish)]
		[Browsable(false)]
		public TmExecutableState State 
		{
			get 
			{
                return (TmExecutableState)CurrentState.GetEnumValue(typeof(TmExecutableState));
			}
		}

		/// <summary>
		/// Result from the code in the <see cref="UserRun"/> after the last invocation of the <see cref="Run"/> method.
		/// </summary>
		/// <remarks>
		/// The outcome will be one of the <see cref="Outcome"/> enumerated types.
		/// </remarks>
		[Browsable(false)]
		public virtual Outcome Outcome
		{
			get
			{
				return m_outcome;
			}
		}

		/// <summary>
		/// Whether to automatically clean up this module and transition it to the
		/// <see cref="TmExecutableState.Cleanedup"/> state.  Not setting this property or setting it
		/// to true will clean up this module automatically.  This property
		/// is set to true by default.
		/// </summary>
		[DefaultValue(true)]
		[PublishAction(PublishActions.DoNotPublish)]
		public bool AutoCleanup
		{
			get
			{
				return m_autoCleanup;
			}
			set
			{
				m_autoCleanup = value;
			}
		}

        /// <summary>
        /// Gets a row collection that describes the states for this class.
        /// </summary>
		[RuntimeBrowsable(false)]
		[PublishAction(PublishActions.DoNotPublish)]
		public override StateTable ImplementedStates
		{
			get
			{
                lock( m_executableStates )
                {
                    StateTable states = (StateTable)m_executableStates[ GetType() ];
                    if( states == null )
                    {
                        CreateAndAddStates(ref states);
                        m_executableStates[ GetType() ] = states;
                    }

                    return states;
                }
			}
		}

		/// <summary>
		/// Invoked if the <see cref="State"/> property changes.
		/// </summary>
		public event TmExecutableStateChangeEventHandler StateChanged;
		#endregion
		#region Methods / Properties
		#region Publicly Available
		/// <summary>
		/// Clears the outcome to the "not run" state.
		/// </summary>
		/// <remarks>Call this method if you want to perform multiple executions with the same 
		/// settings in the module.  This way, the <see cref="Run"/> method will set the 
		/// Outcome only once.  This is especially useful if the outcome resulted in a problem where
		/// the Outcome is <see cref="Agilent.TMFramework.ComponentModel.Outcome.Error"/>, <see cref="Agilent.TMFramework.ComponentModel.Outcome.Fail"/>, or <see cref="Agilent.TMFramework.ComponentModel.Outcome.Marginal"/>
		/// and you only want a <see cref="Agilent.TMFramework.ComponentModel.Outcome.Pass"/> to set the object to success.
		/// </remarks>
		public virtual void ClearOutcome()
		{
			//If we are in an error state... bail.
			if (this.State == TmExecutableState.Error) return;
			SetOutcome(Outcome.NotRun);
			//Now do children
			foreach(Component c in this.Components.Components)
				if (c is ITmExecutable)
					((ITmExecutable)c).ClearOutcome();
		}

		/// <summary>
		/// Called during execution of the <see cref="Setup"/> method after the default implementation.
		/// </summary>
		protected override void UserSetup()
		{
			base.UserSetup();
			SetOutcome(Outcome.NotRun);
		}

        internal virtual void SetupAbortCheck()
        {
            if (State == TmExecutableState.Cleanedup)
                if (AbortRequested || StopRequested)
                    throw new AbortedException();
        }

		/// <summary>
		/// Execute this module.
		/// </summary>
		/// <remarks>
		/// The default implementation transitions this module to the <see cref="State.Running"/> state.  Calls to <see cref="UserRun"/>.  Calls <see cref="PublishResult"/>
        /// and then transitions the module to the <see cref="State.Stopped"/> state.  If <see cref="AutoCleanup"/> is true the module
        /// is cleaned up afterwards.  An exception during execution is passed to the exception handling, which may re-throw it.
        /// </remarks>
		public virtual void Run()
		{
            bool intendedStop = false;
            try
            {
			    if( this.State == TmExecutableState.Pausing || this.State == TmExecutableState.Paused )
			    {
                    throw new InvalidStateTransitionException(SR.GetString(SR.TransitionStateInvalid,"Running",this.State.ToString()));
			    }

                #region Register Pause Interface
                m_pauseProvider.ParentThread = Thread.CurrentThread;
                m_pauseProvider.RegisterThread(Thread.CurrentThread, false);
                #endregion

                TransitionTo(TmExecutableState.Running);			
		
                SetOutcome(Outcome.Incomplete);
			
				UserRun();

                if (Outcome == Outcome.Incomplete)
                    SetOutcome(Outcome.Complete);
                intendedStop = true;
                PublishResult();
                TransitionTo(TmExecutableState.Stopped);
                if(m_autoCleanup)
					Cleanup();
		
            }
            catch(Exception e)
            {
                if( m_autoCleanup && State == TmExecutableState.Error)
                    throw;
                if( intendedStop )
                    TransitionTo(TmExecutableState.Stopped);
                bool transitionToErrorState = (bool)GetPolicy(ComponentCategory + ".TransitionToErrorStateOnException",true);

                if(HandleException(e,transitionToErrorState))	//If HandleException throws a real exception re-throw it to the user
                    throw;
            }
        }
		#endregion

		#region Methods you can override
        /// <summary>
        /// Implement this method to publish results from the module.
        /// </summary>
        /// <remarks>This method is called by Run before transitioning out of Running</remarks>
        protected internal virtual void PublishResult()
        {
        }

		/// <summary>
		/// Aborts this module from a state of <see cref="State.Running"/>, <see cref="State.Setting"/>, or <see cref="State.Settingup"/>.
		/// </summary>
		/// <remarks>
		/// The default implementation transitions this module into the <see cref="State.Stopping"/> state.
		/// </remarks>
		public virtual void Abort()
		{
            try
            {
                if (CurrentState.Value == (int)TmExecutableState.Stopped)
                    return;
                m_abortRequested = true;

                if (m_stateBeforePausing == null)
                    m_stateBeforePausing = CurrentState;

                TransitionTo((int)TmExecutableState.Stopping, true);

                m_pauseProvider.Abort();
            }
            catch(Exception e)
            {
                if(HandleException(e))	//If HandleException throws a real exception re-throw it to the user
                    throw;
            }
		}

		/// <summary>
		/// Stops this module from a state of <see cref="State.Running"/>, <see cref="State.Setting"/>, or <see cref="State.Settingup"/>.
		/// </summary>
		/// <remarks>
		/// The default implementation transitions this module into the <see cref="State.Stopping"/> state.
		/// </remarks>
		public virtual void Stop()
		{
            try
            {
                //Don't allow this call if we are already stopping or stopped.
                if (CurrentState.Value == (int)TmExecutableState.Stopping ||
                    CurrentState.Value == (int)TmExecutableState.Stopped)
                {
                    return;
                }

                m_stopRequested = true;

                if (m_stateBeforePausing == null)
                    m_stateBeforePausing = CurrentState;

                TransitionTo((int)TmExecutableState.Stopping, true);

                m_pauseProvider.Stop();
            }
            catch(Exception e)
            {
                if(HandleException(e))	//If HandleException throws a real exception re-throw it to the user
                    throw;
            }
		}

		/// <summary>
		/// Pauses this module from a state of <see cref="State.Running"/>, <see cref="State.Setting"/>, or <see cref="State.Settingup"/>.
		/// </summary>
		/// <remarks>
		/// The default implementation transitions this module into the <see cref="State.Pausing"/> state.
		/// </remarks>
		public virtual void Pause()
		{
            try
            {
                if (CurrentState.Value == (int)TmExecutableState.Stopping || CurrentState.Value == (int)TmExecutableState.Stopped)
                    return;
                m_pauseRequested = true;

                if (m_stateBeforePausing == null)
                    m_stateBeforePausing = CurrentState;

                TransitionTo((int)TmExecutableState.Pausing, true);

                m_pauseProvider.Pause();
            }
            catch(Exception e)
            {
                if(HandleException(e))	//If HandleException throws a real exception re-throw it to the user
                    throw;
            }
		}

		/// <summary>
		/// Resumes this module from the pause state.
		/// </summary>
		/// <remarks>
		/// The default implementation transitions this module from the <see cref="State.Paused"/> state back to the state it was in before pausing.
		/// </remarks>
		public virtual void Resume()
		{
            try
            {
                if (DisposeCalled)
                    throw new ObjectExposeException(SR.GetString(SR.ObjectExposeException));

                if (CurrentState.Value == (int)TmExecutableState.Paused ||
                    CurrentState.Value == (int)TmExecutableState.Pausing)
                {
                    m_pauseRequested = false;
                    m_stopRequested = false;
                    m_abortRequested = false;

                    TransitionTo(m_stateBeforePausing.Value, true);
                    m_pauseProvider.Resume();
                    m_stateBeforePausing = null;
                }
                else
                {
                    throw new InvalidStateTransitionException(SR.GetString(SR.TransitionStateInvalid, "Resume", CurrentState.Name));
                }
            }
            catch(Exception e)
            {
                if(HandleException(e))      //If HandleException throws a real exception re-throw it to the user
                    throw;
            }

		}

		#endregion

		#region Methods to Override in Derived Class
		/// <summary>
		/// This method is called after the default things have happened such as transitioning the
		/// state to <see cref="State.Running"/>.
		/// This method runs code to perform the module execution.
		/// </summary>
		/// <remarks>
		/// You should implement this method to execute your module.  This method is called from <see cref="Run"/>.  This method
		/// is called in the <see cref="State.Running"/> state.
		/// </remarks>
        protected virtual void UserRun()
        { }
		#endregion
		#region Methods called internally by the framework
		/// <summary>
		/// Adds the pausing, paused, stopping and stopped states and adjusts the transitions of the inherited states.
		/// </summary>
		protected override void CreateAndAddStates(ref StateTable states)
		{
            try
            {
                base.CreateAndAddStates(ref states);

                states.Add((int)TmExecutableState.Pausing, new PausingState());
                states.Add((int)TmExecutableState.Paused, new PausedState());
                states.Add((int)TmExecutableState.Stopping, new StoppingState());
                states.Add((int)TmExecutableState.Stopped, new StoppedState());

                states[(int)TmExecutableState.Settingup].AddDirectTransition((int)TmExecutableState.Pausing);
                states[(int)TmExecutableState.Settingup].AddDirectTransition((int)TmExecutableState.Stopping);
                states[(int)TmExecutableState.Settingup].AddDirectTransition((int)TmExecutableState.Pausing);
                states[(int)TmExecutableState.Cleaningup].AddDirectTransition((int)TmExecutableState.Pausing);
                states[(int)TmExecutableState.Setup].AddDirectTransition((int)TmExecutableState.Pausing);

                states[(int)TmExecutableState.Cleanedup].RemoveTransition((int)TmExecutableState.Settingup);
                states[(int)TmExecutableState.Cleanedup].RemoveTransition((int)TmExecutableState.Running);

                states[(int)TmExecutableState.Cleanedup].AddTransitionState(new TransitionPath((int)TmExecutableState.Settingup, new string[] { "ClearOutcome" }, typeof(TmExecutable)));
                states[(int)TmExecutableState.Cleanedup].AddTransitionState(new TransitionPath((int)TmExecutableState.Running, new string[] { "ClearOutcome", "Setup" }, typeof(TmExecutable)));

                State runningState = states[(int)TmExecutableState.Running];
                runningState.AddDirectTransition((int)TmExecutableState.Stopping);
                runningState.AddDirectTransition((int)TmExecutableState.Stopped);
                runningState.RemoveTransition((int)TmExecutableState.Running);
                runningState.RemoveTransition((int)TmExecutableState.Cleaningup);
                runningState.RemoveTransition((int)TmExecutableState.Disposing);
                runningState.RemoveTransition((int)TmExecutableState.Settingup);
                runningState.RemoveTransition((int)TmExecutableState.Setup);

                runningState.AddTransitionState(new TransitionPath((int)TmExecutableState.Setup, new string[] { "PublishResult" }, typeof(TmExecutable)));

                runningState.AddDirectTransition((int)TmExecutableState.Pausing);

                AddStatesToEnum(typeof(TmExecutableState), ref states);
                AddMyStatesToBaseEnum(ref states);
            }
            catch(TmException)
            {
                throw;
            }
            catch(Exception e)
            {
                throw new TmException(SR.GetString(SR.CriticalStateMachineError),e);
            }
		}
		#endregion

		#region private/internal functions (support functions like state machine, events, exception handling, etc)
		#region Internal Events

        private void AddMyStatesToBaseEnum(ref StateTable states)
        {
            states[(int)TmExecutableState.Pausing].SetEnumValue(typeof(TmComponentState), TmComponentState.Running);
            states[(int)TmExecutableState.Paused].SetEnumValue(typeof(TmComponentState), TmComponentState.Running);
            states[(int)TmExecutableState.Stopping].SetEnumValue(typeof(TmComponentState), TmComponentState.Running);
            states[(int)TmExecutableState.Stopped].SetEnumValue(typeof(TmComponentState), TmComponentState.Running);
        }

        /// <summary>
        /// This function is called by the state manager when a state transition is about to occur
        /// </summary>
        /// <param name="fromState">The state that is currently in effect</param>
        /// <param name="toState">The state to transition to</param>
		protected override void OnStateChanged(State fromState,State toState)
		{
            if(StateChanged != null)
                StateChanged(this,new TmExecutableStateChangeEventArgs((TmExecutableState)(fromState.GetEnumValue(typeof(TmExecutableState))),(TmExecutableState)(toState.GetEnumValue(typeof(TmExecutableState)))));
            
            base.OnStateChanged(fromState,toState);
		}


		#endregion

		#region Internal State Control functions
		protected virtual void SetOutcome(Outcome outcome)
		{
            //The obligation of setting the outcome is dependant on the implementation.  In the past we would
            //throw an error here if the code developer attempted to leave the Outcome unknown. Now we are a bit
            //more lax, and take the value from the policy/configuration system, which leaves it indeterminate
            //by default.
            if (outcome == Outcome.Indeterminate)
            {
                //Get current policy:
                m_outcome = (Outcome)GetPolicy(ComponentCategory + ".SetIndeterminateTo", Outcome.Indeterminate);
            }
            else
			    m_outcome = outcome;
		}

		protected override void InitializeProperties()
		{
            //This is just for clarifying code... this is in the construction phase.
            SetOutcome(Outcome.NotRun);
            m_abortRequested = false;
            m_stopRequested = false;
            m_pauseRequested = false;
			base.InitializeProperties();
		}

		protected override bool HandleException(Exception e,bool transitionToErrorState)
		{
			// Re-throw the exception if the policy request is to do so.
			if(e is InvalidStateTransitionException && 
				(bool)GetPolicy(ComponentCategory + ".ThrowOnInvalidTransition",true))		
				return true;

			SetOutcome(Outcome.Error);

			// if abort or stop occurred during main run then control the outcome behind the scenes, otherwise
			// go ahead and invoke base exception handling.  All bets are off if they call setup or cleanup
			// themselves (they should never have to do this).  The default is to attempt to publish results
			// and then transition to stopped, but in the process the data could get flushed anyway, we
			// don't account for that.
            if (e is ThreadStateException || e is ThreadAbortException || e is AbortedException || e is StoppedException)
            {
                if (State == TmExecutableState.Stopping && m_stateBeforePausing.Value == (int)TmExecutableState.Settingup ||
                    State == TmExecutableState.Settingup)
                {
                    SetOutcome(Outcome.Abort);
                    Cleanup();
                    return false;
                }
                else if ((State == TmExecutableState.Stopping && m_stateBeforePausing.Value == (int)TmExecutableState.Running) ||
                    State == TmExecutableState.Running)
                {
                    SetOutcome(Outcome.Abort);

                    PublishResult();
                    bool abortRequested = AbortRequested;
                    TransitionTo(TmExecutableState.Stopped);
                    if (m_autoCleanup && !abortRequested)
                        Cleanup();
                    return false;
                }
                else if (State == TmExecutableState.Cleanedup)
                    return false;
                return base.HandleException(e, transitionToErrorState);
            }

			if (transitionToErrorState)
			{
                if (ErroredState == null)
                {
                    //set the erroredState to the state before pausing if pausing or stopping
                    if (State == TmExecutableState.Pausing || State == TmExecutableState.Stopping)
                        ErroredState = m_stateBeforePausing;
                    else
                        ErroredState = CurrentState;

                    try
                    {
                        TransitionTo(TmExecutableState.Error);
                        return true;
                    }
                    catch (Exception)
                    {
                        return base.HandleException(e, transitionToErrorState);
                    }
                }
                else
                    return base.HandleException(e, transitionToErrorState);
			}
			else
			{
				if(State == TmExecutableState.Running)
				{
					// publish what we have so far and transition to the stopped state
					PublishResult();
                    TransitionTo(TmExecutableState.Stopped);
                    return true;
				}
				else
					return base.HandleException(e, transitionToErrorState);
			}
		}

		protected void TransitionTo(TmExecutableState state)
		{
			this.TransitionTo((int)state, false);
		}

		protected override void TransitionTo(int toStateValue, bool allowAsynchronous)
		{
			// A transition that reaches its destination state (other than Paused), or a transition
			// into the Cleanedup state, clears the pending pause, stop and abort requests.
			if( (ImplementedStates[ toStateValue ] != null && ImplementedStates[ toStateValue ].IsTransitionedState &&
				toStateValue != (int)TmExecutableState.Paused &&
				this.DestinationStateValue == toStateValue) ||
                toStateValue == (int)TmExecutableState.Cleanedup)
			{
				m_abortRequested = false;
				m_pauseRequested = false;
				m_stopRequested = false;
                m_pauseProvider.ClearRequests();
			}
			base.TransitionTo(toStateValue, allowAsynchronous);
		}


		/*
		 * This works for exception propagation when sub-modules need to stop/abort etc.  The sub-modules
		 * will have to set them selves to stop or abort etc because the thread properties that indicate
		 * cancel requests only propagate per-thread (threadstatic class members).  This message gets delivered
		 * on the sub-module main thread.
		*/
		protected override void TmExecutableChildEventListener(object sender,TmExecutableStateChangeEventArgs e)
		{
			if(e.State == TmExecutableState.Pausing && (bool)GetPolicy(ComponentCategory + ".PauseWithChild",false))
			{
				this.Pause();
			}
			else if(e.State == TmExecutableState.Paused)
			{
                m_pauseProvider.ThreadAcknowledged(Thread.CurrentThread);
			}
			else if(e.State == TmExecutableState.Stopping &&
                ((bool)GetPolicy(ComponentCategory + ".StopWithChild",false) || 
                 (bool)GetPolicy(ComponentCategory + ".AbortWithChild",false)) )
			{
				if(((TmExecutable)sender).StopRequested)
					this.Stop();
				else if(((TmExecutable)sender).AbortRequested)
					this.Abort();
			}
			base.TmExecutableChildEventListener(sender,e);
		}
		#endregion

		protected virtual void PauseCompleted(object sender,PauseCompleteEventArgs e)
		{
			if(e.CompletedRequest == PausePointKind.Pause)
				this.TransitionTo(TmExecutableState.Paused);
		}
		#endregion
		#region Public Services
		object IServiceProvider.GetService(Type serviceType)
		{
            if (serviceType == typeof(IPauseService))
                return m_pauseProvider;
			return base.GetService(serviceType);
		}

		protected override object GetService(Type service)
		{
			if(service == typeof(IPauseService) && m_pauseProvider != null)
			{
				return m_pauseProvider;
			}
			return base.GetService(service);
		}
		#endregion
		#endregion
	}
}
