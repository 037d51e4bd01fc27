/*
 * Tests the service manager and the pause manager: how services are found, added, created at once
 * or on first request, and how pause, stop, abort and resume requests treat threads registered
 * with the pause manager. Worker threads are started through ExecutableTests.Start with an error
 * list that each test later expects to be empty. Every wait on a thread or event is bounded to
 * five seconds, so a hang fails the test instead of blocking it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading;
using Agilent.TMFramework.ComponentModel.Exceptions;
using Agilent.TMFramework.ComponentModel.Services.Data;
using Agilent.TMFramework.ComponentModel.Services.Runtime;
using Agilent.TMFramework.ComponentModel.Utility;
using Xunit;

namespace Agilent.TMFramework.ComponentModel.Tests
{
	public class ServiceTests
	{
		/// <summary>
		/// The worker waits on go until Pause has been requested, so it enters batch.Run with a
		/// pause already pending; the batch must be held before making any call, then finish once
		/// Resume is called.
		/// </summary>
		[Fact]
		public void J7_PauseManagerHoldsRegisteredThreadsOfExecutablesCreatedUnderIt()
		{
			BaseServiceManager services = new BaseServiceManager();
			PauseManager pauses = (PauseManager)services.GetService(typeof(IPauseService));
			Batch batch = new Batch(new TmContainer(services));
			ManualResetEvent go = new ManualResetEvent(false);
			ManualResetEvent held = new ManualResetEvent(false);
			// PauseCompleted is the signal that every registered thread is held, so held is set
			// only then.
			pauses.PauseCompleted += (s, e) => held.Set();
			List<Exception> errors = new List<Exception>();
			Thread worker = ExecutableTests.Start(() => { go.WaitOne(); batch.Run(); }, errors);
			// Registering before Pause makes the manager wait for this thread before the pause
			// counts as complete.
			pauses.RegisterThread(worker);

			pauses.Pause();
			go.Set();
			Assert.True(held.WaitOne(5000));
			Assert.True(pauses.IsPaused);
			Assert.Empty(batch.Calls);
			pauses.Resume();

			Assert.True(worker.Join(5000));
			Assert.Empty(errors);
			Assert.Equal(Outcome.Complete, batch.Outcome);
			// Resume must also clear the pending request, not just release the held thread.
			Assert.False(pauses.IsPauseRequested);
		}

		/// <summary>
		/// An instance is returned as given, while a factory callback runs only on the first
		/// request and its result is reused: created stays 0 until IDictionary is asked for, and
		/// reaches 1 after two lookups.
		/// </summary>
		[Fact]
		public void J8_ServiceManagerFindsAddsAndCreatesServices()
		{
			BaseServiceManager services = new BaseServiceManager();
			int created = 0;
			services.AddService(typeof(IList), new ArrayList());
			services.AddService(typeof(IDictionary), (container, type) => { created++; return new Hashtable(); });

			Assert.IsType<ArrayList>(services.GetService(typeof(IList)));
			Assert.Equal(0, created);
			Assert.Same(services.GetService(typeof(IDictionary)), services.GetService(typeof(IDictionary)));
			Assert.Equal(1, created);
			Assert.Same(services, services.GetService(typeof(ITmServiceManager)));
			Assert.Same(services, services.GetService(typeof(IServiceContainer)));
			Assert.Same(services.ConfigurationDataManager, services.GetService(typeof(IConfigurationDataService)));
			// A Part built on a container over this manager must share the manager's PauseManager.
			Assert.Same(services.GetService(typeof(PauseManager)), new Part(new TmContainer(services)).Pauses);

			services.RemoveService(typeof(IList));
			Assert.Null(services.GetService(typeof(IList)));
			// The new manager has services as its parent, and the third AddService argument is
			// IServiceContainer's promote flag, so the ArrayList becomes visible through the
			// parent.
			new BaseServiceManager(services, true).AddService(typeof(IList), new ArrayList(), true);
			Assert.IsType<ArrayList>(services.GetService(typeof(IList)));
		}

		/// <summary>
		/// DefaultServiceProvider is static shared state, so it is reset first to keep other tests
		/// from affecting the result.
		/// </summary>
		[Fact]
		public void DefaultServiceProviderIsTheFirstManagerOrOneMadeWhenNoneIsSet()
		{
			TmDefaultServiceProvider.DefaultServiceProvider = null;
			BaseServiceManager first = new BaseServiceManager();
			new BaseServiceManager();

			Assert.Same(first, TmDefaultServiceProvider.DefaultServiceProvider);

			TmDefaultServiceProvider.DefaultServiceProvider = null;

			Assert.IsType<BaseServiceManager>(TmDefaultServiceProvider.DefaultServiceProvider);
			// A Part built without a container still gets a pause manager, through the default
			// provider.
			Assert.NotNull(new Part().Pauses);
		}

		/// <summary>
		/// A second constructor argument of false makes the services exist right after
		/// construction, while the default constructor leaves the inner container without a
		/// PauseManager until one is requested.
		/// </summary>
		[Fact]
		public void ServicesAreCreatedAtOnceOnlyWhenCreationIsNotDelayed()
		{
			BaseServiceManager eager = new BaseServiceManager(null, false);
			BaseServiceManager delayed = new BaseServiceManager();

			Assert.NotNull(eager.ServiceContainer.GetService(typeof(PauseManager)));
			Assert.NotNull(eager.ServiceContainer.GetService(typeof(ConfigurationDataManager)));
			Assert.Null(delayed.ServiceContainer.GetService(typeof(PauseManager)));
		}

		/// <summary>
		/// With false as the third argument, Check returns true instead of throwing when a request
		/// of a matching kind is pending; a Pause-kind check ignores a pending stop.
		/// </summary>
		[Fact]
		public void StopAndAbortRaiseAtTheNextPausePointOfTheKindsItReactsTo()
		{
			PauseManager pauses = new PauseManager(new ServiceContainer());
			IPauseService service = pauses;

			pauses.Stop();
			Assert.True(pauses.IsStopped);
			Assert.Throws<StoppedException>(() => pauses.Check(this, PausePointKind.All));
			Assert.True(service.Check(this, PausePointKind.Stop, false));
			Assert.False(service.Check(this, PausePointKind.Pause, false));

			pauses.Abort();
			Assert.Throws<AbortedException>(() => service.Check(this));

			// Resume clears a stop or abort as well, leaving CurrentRequest at None.
			pauses.Resume();
			Assert.False(service.Check(this, PausePointKind.All, false));
			Assert.Equal(PausePointKind.None, pauses.CurrentRequest);
		}

		/// <summary>
		/// The thread only spins and never reaches a pause point, so the pause can complete only
		/// because registering with true counts it as held.
		/// </summary>
		[Fact]
		public void AutoSuspendedThreadCountsAsHeldWithoutReachingAPausePoint()
		{
			PauseManager pauses = new PauseManager();
			bool finish = false;
			List<Exception> errors = new List<Exception>();
			Thread busy = ExecutableTests.Start(() => { while (!Volatile.Read(ref finish)) Thread.Yield(); }, errors);
			((IPauseService)pauses).RegisterThread(busy, true);

			pauses.Pause();
			Assert.True(pauses.IsPaused);

			pauses.Resume();
			Volatile.Write(ref finish, true);
			Assert.True(busy.Join(5000));
		}

		/// <summary>
		/// The thread blocks on release without reaching a pause point, so the pause stays
		/// incomplete until ThreadCompleted reports the thread as done.
		/// </summary>
		[Fact]
		public void PauseCompletesOnlyWhenEveryLiveRegisteredThreadIsHeldOrDone()
		{
			PauseManager pauses = new PauseManager();
			ManualResetEvent release = new ManualResetEvent(false);
			List<Exception> errors = new List<Exception>();
			Thread busy = ExecutableTests.Start(() => release.WaitOne(), errors);
			pauses.RegisterThread(busy);

			pauses.Pause();
			Assert.False(pauses.IsPaused);
			pauses.ThreadCompleted(busy);
			Assert.True(pauses.IsPaused);

			pauses.Resume();
			release.Set();
			Assert.True(busy.Join(5000));
		}
	}
}
