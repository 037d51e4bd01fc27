namespace Agilent.TMFramework.ComponentModel.Utility
{
	using System;

	/// <summary>
	/// Event args for PauseComplete event
	/// </summary>
	public class PauseCompleteEventArgs : EventArgs
	{
		private PausePointKind m_completedRequest;

		/// <summary>
		/// Get kind of pause request that was completed.
		/// </summary>
		public PausePointKind CompletedRequest
		{
			get { return m_completedRequest; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="completedRequest">Kind of Pause Completed. </param>
		public PauseCompleteEventArgs(PausePointKind completedRequest)
		{
			this.m_completedRequest = completedRequest;
		}
	}
}
