using System.Collections;

namespace Agilent.TMFramework.ComponentModel.StateMachine
{
	/// <summary>
	/// The states a component implements, keyed by their state value.
	/// </summary>
	public class StateTable : IEnumerable
	{
		private Hashtable m_states = new Hashtable();

		/// <summary>
		/// Adds a state under its state value.
		/// </summary>
		/// <param name="stateValue">The value of the state.</param>
		/// <param name="state">The state.</param>
		public void Add(int stateValue, State state)
		{
			m_states.Add(stateValue, state);
		}

		/// <summary>
		/// Gets the state with the given value, or null when the table has none.
		/// </summary>
		public State this[int stateValue]
		{
			get { return (State)m_states[stateValue]; }
		}

		/// <summary>
		/// Enumerates the table as <see cref="DictionaryEntry"/> items of state value and state.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_states.GetEnumerator();
		}
	}
}
