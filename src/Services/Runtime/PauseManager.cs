/*
 * Exposes pause, stop, abort and resume control as a container service. Each call, property and
 * event is forwarded to a single PauseProvider built around this instance. Either constructor
 * registers the object under both IPauseService and PauseManager when a service container is
 * present. Threads are registered with the provider and polled through the Check overloads.
 */
using System.ComponentModel.Design;
using System.Threading;

using Agilent.TMFramework.ComponentModel.Services.Utility;
using Agilent.TMFramework.ComponentModel.Utility;

namespace Agilent.TMFramework.ComponentModel.Services.Runtime
{
	/// <summary>
	/// Service that controls pausing, stopping and aborting of running work.
	/// </summary>
	public class PauseManager : TmServiceComponent, IPauseService
	{
		/// <summary>
		/// This is the only holder of pause state. Each member reads from it or delegates to it, so
		/// the manager keeps no state of its own.
		/// </summary>
		private PauseProvider m_pauseProvider;

		/// <summary>
		/// Pause manager ctor.
		/// </summary>
		public PauseManager()
		{
			m_pauseProvider = new PauseProvider(this);

			// Publish this object as a service
			if (ServiceContainer != null)
			{
				// Both keys map to this same instance, so a lookup by the interface or by the
				// concrete type returns one shared manager.
				ServiceContainer.AddService(typeof(IPauseService), this);
				ServiceContainer.AddService(typeof(PauseManager), this);
			}
		}

		/// <summary>
		/// Pause manager ctor that uses the given service container.
		/// </summary>
		public PauseManager(IServiceContainer serviceContainer) : base(serviceContainer)
		{
			m_pauseProvider = new PauseProvider(this);

			// Publish this object as a service
			if (ServiceContainer != null)
			{
				ServiceContainer.AddService(typeof(IPauseService), this);
				ServiceContainer.AddService(typeof(PauseManager), this);
			}
		}

		public bool IsPaused
		{
			get { return m_pauseProvider.IsPaused; }
		}

		public bool IsStopped
		{
			get { return m_pauseProvider.IsStopped; }
		}

		public bool IsAborted
		{
			get { return m_pauseProvider.IsAborted; }
		}

		public PausePointKind CurrentRequest
		{
			get { return m_pauseProvider.CurrentRequest; }
		}

		public bool IsPauseRequested
		{
			get { return m_pauseProvider.IsPauseRequested; }
		}

		public bool IsStopRequested
		{
			get { return m_pauseProvider.IsStopRequested; }
		}

		public bool IsAbortRequested
		{
			get { return m_pauseProvider.IsAbortRequested; }
		}

		public Thread ParentThread
		{
			set { m_pauseProvider.ParentThread = value; }
		}

		/// <summary>
		/// This overload is reachable only through an IPauseService reference. It passes
		/// throwException through and returns the provider's result.
		/// </summary>
		bool IPauseService.Check(object caller, PausePointKind requestType, bool throwException)
		{
			return m_pauseProvider.Check(caller, requestType, throwException);
		}

		public void Check(object caller, PausePointKind requestType)
		{
			m_pauseProvider.Check(caller, requestType);
		}

		/// <summary>
		/// The caller-only overload checks against PausePointKind.All.
		/// </summary>
		void IPauseService.Check(object caller)
		{
			m_pauseProvider.Check(caller, PausePointKind.All);
		}

		void IPauseService.RegisterThread(Thread thread, bool autoSuspend)
		{
			m_pauseProvider.RegisterThread(thread, autoSuspend);
		}

		/// <summary>
		/// Registers a thread without suspending it automatically.
		/// </summary>
		public void RegisterThread(Thread thread)
		{
			((IPauseService)this).RegisterThread(thread, false);
		}

		public void Pause()
		{
			m_pauseProvider.Pause();
		}

		public void Stop()
		{
			m_pauseProvider.Stop();
		}

		public void Abort()
		{
			m_pauseProvider.Abort();
		}

		public void Resume()
		{
			m_pauseProvider.Resume();
		}

		public void ThreadCompleted(Thread thread)
		{
			m_pauseProvider.ThreadCompleted(thread);
		}

		/// <summary>
		/// Handlers are attached to the provider's event itself, so removing one needs the same
		/// delegate instance that was added.
		/// </summary>
		public event PauseCompleteEventHandler PauseCompleted
		{
			add { m_pauseProvider.PauseCompleted += value; }
			remove { m_pauseProvider.PauseCompleted -= value; }
		}
	}
}
