using System;
using System.Collections;
using System.Reflection;

namespace Agilent.TMFramework.ComponentModel.StateMachine
{
	/// <summary>
	/// A transition to a state together with the methods that are invoked, in order, to perform it.
	/// </summary>
	public class TransitionPath : IEnumerable
	{
		private int m_toState;
		private MethodInfo[] m_methods;

		/// <summary>
		/// Initializes a new instance of the TransitionPath class that invokes no methods.
		/// </summary>
		public TransitionPath()
		{
			m_methods = new MethodInfo[0];
		}

		/// <summary>
		/// Initializes a new instance of the TransitionPath class that invokes the given methods.
		/// </summary>
		/// <param name="toState">Value of the state to transition to.</param>
		/// <param name="methods">The methods to invoke, in order.</param>
		public TransitionPath(int toState, MethodInfo[] methods)
		{
			m_toState = toState;
			m_methods = methods;
		}

		/// <summary>
		/// Initializes a new instance of the TransitionPath class that invokes the named methods of a type, public or not.
		/// </summary>
		/// <param name="toState">Value of the state to transition to.</param>
		/// <param name="methodNames">The names of the methods to invoke, in order.</param>
		/// <param name="type">The type that declares or inherits the methods.</param>
		public TransitionPath(int toState, string[] methodNames, Type type)
		{
			m_toState = toState;
			m_methods = new MethodInfo[methodNames.Length];
			for (int i = 0; i < methodNames.Length; i++)
			{
				m_methods[i] = type.GetMethod(methodNames[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			}
		}

		/// <summary>
		/// Gets or sets the value of the state to transition to.
		/// </summary>
		public int ToState
		{
			get { return m_toState; }
			set { m_toState = value; }
		}

		/// <summary>
		/// Enumerates the methods of the transition in the order they are invoked.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_methods.GetEnumerator();
		}
	}
}
