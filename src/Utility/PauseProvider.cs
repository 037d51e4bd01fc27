namespace Agilent.TMFramework.ComponentModel.Utility
{
	using System.Collections;
	using System.Threading;
	using Agilent.TMFramework.ComponentModel.Exceptions;

	/// <summary>
	/// Provides the pause points of one owner: holds the threads that reach a pause point while a pause is
	/// requested, and raises a pending stop or abort there.
	/// </summary>
	public class PauseProvider : IPauseService
	{
		private object m_owner;
		private IPauseService m_parent;
		private object m_sync = new object();
		private Thread m_parentThread;
		private Hashtable m_threads = new Hashtable();
		private ArrayList m_answered = new ArrayList();
		private ArrayList m_suspended = new ArrayList();
		private PausePointKind m_request = PausePointKind.None;
		private PausePointKind m_completed = PausePointKind.None;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">The object that is the sender of the PauseCompleted event.</param>
		public PauseProvider(object owner) : this(owner, null)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">The object that is the sender of the PauseCompleted event.</param>
		/// <param name="parent">The pause service that is also checked at each pause point, or null.</param>
		public PauseProvider(object owner, IPauseService parent)
		{
			m_owner = owner;
			m_parent = parent;
		}

		/// <summary>
		/// Raised once every registered thread has answered a pause, stop or abort request.
		/// </summary>
		public event PauseCompleteEventHandler PauseCompleted;

		/// <summary>
		/// Sets the thread that runs the owner; the thread set before it is no longer registered.
		/// </summary>
		public Thread ParentThread
		{
			set
			{
				lock (m_sync)
				{
					if (m_parentThread != null)
					{
						m_threads.Remove(m_parentThread);
						m_answered.Remove(m_parentThread);
					}
					m_parentThread = value;
				}
			}
		}

		/// <summary>
		/// Gets the pending requests.
		/// </summary>
		public PausePointKind CurrentRequest
		{
			get { return m_request; }
		}

		public bool IsPauseRequested
		{
			get { return (m_request & PausePointKind.Pause) != 0; }
		}

		public bool IsStopRequested
		{
			get { return (m_request & PausePointKind.Stop) != 0; }
		}

		public bool IsAbortRequested
		{
			get { return (m_request & PausePointKind.Abort) != 0; }
		}

		/// <summary>
		/// Gets whether a pause was requested and every registered thread is held or has acknowledged it.
		/// </summary>
		public bool IsPaused
		{
			get { return (m_completed & PausePointKind.Pause) != 0; }
		}

		public bool IsStopped
		{
			get { return (m_completed & PausePointKind.Stop) != 0; }
		}

		public bool IsAborted
		{
			get { return (m_completed & PausePointKind.Abort) != 0; }
		}

		/// <summary>
		/// Registers a thread whose pause points answer the requests.
		/// </summary>
		/// <param name="thread">The thread to register.</param>
		/// <param name="autoSuspend">True to suspend the thread on a pause without waiting for its pause point.</param>
		public void RegisterThread(Thread thread, bool autoSuspend)
		{
			lock (m_sync)
			{
				m_threads[thread] = autoSuspend;
			}
		}

		/// <summary>
		/// Removes a thread that has finished its work from the registered threads.
		/// </summary>
		public void ThreadCompleted(Thread thread)
		{
			PausePointKind completed;
			lock (m_sync)
			{
				m_threads.Remove(thread);
				m_answered.Remove(thread);
				completed = Complete();
			}
			OnPauseCompleted(completed);
		}

		/// <summary>
		/// Counts a thread as having answered the pending request, as when it is held at another pause point.
		/// </summary>
		public void ThreadAcknowledged(Thread thread)
		{
			PausePointKind completed;
			lock (m_sync)
			{
				if (!m_answered.Contains(thread))
				{
					m_answered.Add(thread);
				}
				completed = Complete();
			}
			OnPauseCompleted(completed);
		}

		public void Pause()
		{
			Request(PausePointKind.Pause);
		}

		public void Stop()
		{
			Request(PausePointKind.Stop);
		}

		public void Abort()
		{
			Request(PausePointKind.Abort);
		}

		/// <summary>
		/// Withdraws all requests and releases the held threads.
		/// </summary>
		public void Resume()
		{
			ClearRequests();
		}

		/// <summary>
		/// Withdraws all requests and releases the held threads.
		/// </summary>
		public void ClearRequests()
		{
			lock (m_sync)
			{
				m_request = PausePointKind.None;
				m_completed = PausePointKind.None;
				m_answered.Clear();
				ResumeSuspendedThreads();
				Monitor.PulseAll(m_sync);
			}
		}

		public void Check(object caller)
		{
			Check(caller, PausePointKind.All, true);
		}

		public void Check(object caller, PausePointKind pointKind)
		{
			Check(caller, pointKind, true);
		}

		/// <summary>
		/// A pause point: holds the calling thread while a pause is requested, then answers a pending stop or abort.
		/// </summary>
		/// <param name="caller">The object that reached the pause point.</param>
		/// <param name="pointKind">The requests this pause point reacts to.</param>
		/// <param name="throwException">True to throw StoppedException or AbortedException for a pending stop or abort.</param>
		/// <returns>True if a stop or abort is pending and throwException is false.</returns>
		public bool Check(object caller, PausePointKind pointKind, bool throwException)
		{
			if (m_parent != null && m_parent.Check(caller, pointKind, throwException))
			{
				return true;
			}

			Thread current = Thread.CurrentThread;
			PausePointKind pending;
			while (true)
			{
				PausePointKind completed = PausePointKind.None;
				lock (m_sync)
				{
					pending = m_request & pointKind;
					if (pending != PausePointKind.None && !m_answered.Contains(current))
					{
						m_answered.Add(current);
						completed = Complete();
					}
					else if (pending == PausePointKind.Pause)
					{
						Monitor.Wait(m_sync);
						continue;
					}
					else
					{
						break;
					}
				}
				OnPauseCompleted(completed);
			}

			if ((pending & PausePointKind.Abort) != 0)
			{
				if (throwException) throw new AbortedException();
				return true;
			}
			if ((pending & PausePointKind.Stop) != 0)
			{
				if (throwException) throw new StoppedException();
				return true;
			}
			return false;
		}

		// Adds a request; a stop or abort replaces a pending pause and releases the held threads.
		private void Request(PausePointKind kind)
		{
			PausePointKind completed;
			lock (m_sync)
			{
				if ((m_request & kind) != 0)
				{
					return;
				}
				if (kind == PausePointKind.Pause)
				{
					m_answered.Clear();
					SuspendThreads();
				}
				else
				{
					m_request &= ~PausePointKind.Pause;
					m_completed &= ~PausePointKind.Pause;
					m_answered.Clear();
					ResumeSuspendedThreads();
				}
				m_request |= kind;
				Monitor.PulseAll(m_sync);
				completed = Complete();
			}
			OnPauseCompleted(completed);
		}

		// Marks the pending requests complete once every live registered thread has answered; returns the newly completed ones.
		private PausePointKind Complete()
		{
			foreach (DictionaryEntry entry in m_threads)
			{
				Thread thread = (Thread)entry.Key;
				if (thread.IsAlive && !m_answered.Contains(thread))
				{
					return PausePointKind.None;
				}
			}
			PausePointKind completed = m_request & ~m_completed;
			m_completed |= completed;
			return completed;
		}

		private void SuspendThreads()
		{
			foreach (DictionaryEntry entry in m_threads)
			{
				Thread thread = (Thread)entry.Key;
				if ((bool)entry.Value && thread != Thread.CurrentThread && thread.IsAlive)
				{
					thread.Suspend();
					m_suspended.Add(thread);
					m_answered.Add(thread);
				}
			}
		}

		private void ResumeSuspendedThreads()
		{
			foreach (Thread thread in m_suspended)
			{
				thread.Resume();
			}
			m_suspended.Clear();
		}

		private void OnPauseCompleted(PausePointKind completed)
		{
			PausePointKind[] kinds = new PausePointKind[] { PausePointKind.Pause, PausePointKind.Stop, PausePointKind.Abort };
			foreach (PausePointKind kind in kinds)
			{
				if ((completed & kind) != 0 && PauseCompleted != null)
				{
					PauseCompleted(m_owner, new PauseCompleteEventArgs(kind));
				}
			}
		}
	}
}
