using System;
using System.Reflection;
using System.Collections;
using Agilent.TMFramework.ComponentModel.Exceptions;


namespace Agilent.TMFramework.ComponentModel.StateMachine
{
	/// <summary>
	/// Summary description for State.
	/// </summary>
	public abstract class State
	{
		protected int  m_value;
		protected string m_name;
		protected Hashtable m_transitionToStates;
		protected Hashtable EnumValues = new Hashtable();
		protected bool InDefault = true;

		/// <summary>
		/// Initializes a new instance of the State class.
		/// </summary>
		protected State()
		{
			m_transitionToStates= new Hashtable();
			m_value = 0;
			m_name =  "State";
		}

		public abstract bool IsTransitionedState {get;}
		public abstract bool IsTransitioningState {get;}
		public abstract int TransitionedState {get;}
		public int Value {get {return m_value;}}
		public string Name {get {return m_name;}}
		public int[] TransitionToStates 
		{
			get 
			{
				int[] states = new int[m_transitionToStates.Keys.Count];
				m_transitionToStates.Keys.CopyTo(states, 0);
				return states;
			}
		}

		public Hashtable TransitionTos {get{return  m_transitionToStates;}}
		public object GetEnumValue(Type enumType)
		{
			return EnumValues[enumType];
		}

		public void SetEnumValue(Type enumType, object enumValue)
		{
			EnumValues.Add(enumType, enumValue);
		}

		/// <summary>
		/// Performs the transition to another state by invoking the methods of the registered transition path.
		/// </summary>
		/// <param name="toState">The state to transition to.</param>
		/// <param name="context">The object on which the transition methods are invoked.</param>
		public virtual void TransitionTo(State toState, object context)
		{
			if (m_transitionToStates.ContainsKey(toState.Value))
			{
				TransitionPath newTransitions = m_transitionToStates[toState.Value] as TransitionPath;
				foreach (MethodInfo verb in newTransitions)
				{
					try
					{
						verb.Invoke(context, null);
					}
					catch (Exception)
					{
						throw;
					}
				}				
			}
			else
			{
				throw new InvalidStateTransitionException(SR.GetString(SR.TransitionStateInvalid, toState.Name, this.Name));
			}
		}

						
		/// <summary>
		/// When an item is added to the transition paths.  This is where to check if the default transition path is overridden, and let the 
		/// State know 
		/// </summary>
		/// <param name="toStatePath">the path object added</param>
		virtual protected void OnTransitionAdd(TransitionPath toStatePath)
		{
			InDefault = false; // tries to capture an overridden transition path.
		}
		
		/// <summary>
		/// Adds a state to the available states for transitioning to.
		/// </summary>
		/// <param name="toStatePaths">Transition path to be added</param>
		public virtual void AddTransitionState(TransitionPath toStatePaths)
		{
			if (m_transitionToStates.ContainsKey(toStatePaths.ToState))
			{
				m_transitionToStates.Remove(toStatePaths.ToState);
				m_transitionToStates.Add(toStatePaths.ToState, toStatePaths);
			}
			else
			{
				m_transitionToStates.Add(toStatePaths.ToState, toStatePaths);
			}
				
			OnTransitionAdd(toStatePaths);
		}

		/// <summary>
		/// Adds a transition to the given state that invokes no methods.
		/// </summary>
		/// <param name="stateValue">Value of the state to transition to.</param>
		virtual public void AddDirectTransition(int stateValue)
		{
			TransitionPath pathToAdd = new TransitionPath();
			pathToAdd.ToState	=stateValue;
			AddTransitionState(pathToAdd);
		}

		/// <summary>
		/// Adds Cleanup Error State, most error state are common when component is used in UI, other part of the system
		/// needs some way to cleanup so system does not lock up.
		/// </summary>
		virtual public void AddCleanupToErrorTransition()
		{
			AddDirectTransition((int)TmComponentState.Cleaningup);

			int toStateValue = (int)TmComponentState.Error;
			MethodInfo[] methodInfo = new MethodInfo[1];
			methodInfo[0] = typeof(ITmComponent).GetMethod("Cleanup",BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic); 
			TransitionPath pathToAdd = new TransitionPath(toStateValue, methodInfo);
			AddTransitionState(pathToAdd);
		}

		/// <summary>
		/// Used when ITmComponent.Dispose is called
		/// </summary>
		virtual public void AddCleanupToDisposeTransition()
		{
			AddDirectTransition((int)TmComponentState.Cleaningup);

			int toStateValue = (int)TmComponentState.Disposing;
			MethodInfo[] methodInfo = new MethodInfo[1];
			methodInfo[0] = typeof(ITmComponent).GetMethod("Cleanup",BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic); 
			TransitionPath pathToAdd = new TransitionPath(toStateValue, methodInfo);
			AddTransitionState(pathToAdd);
		}

		/// <summary>
		/// Remove a state to the available states for transitioning to.
		/// </summary>
		/// <param name="stateValue">State value to be removed</param>
		virtual public void RemoveTransition(int stateValue)
		{
			if (m_transitionToStates.ContainsKey(stateValue))
				m_transitionToStates.Remove(stateValue);
		}
	}
}
