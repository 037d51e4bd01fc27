/*
 * Tests for TmExecutable's run cycle, error handling, category-keyed policies, and pause, stop and
 * abort across threads. Batch records which overrides run and can fail or set an outcome. Looper
 * spins through a pause point until told to finish, and the category subclasses give each policy
 * its own key prefix. Threaded tests run Run on a worker from Start and coordinate through events
 * and Join timeouts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Agilent.TMFramework.ComponentModel.Exceptions;
using Agilent.TMFramework.ComponentModel.StateMachine;
using Agilent.TMFramework.ComponentModel.Utility;
using Xunit;

namespace Agilent.TMFramework.ComponentModel.Tests
{
	public class Batch : TmExecutable
	{
		public Part Child;
		public Outcome Result = Outcome.Incomplete;
		public Exception Failure;
		public List<string> Calls = new List<string>();

		public Batch() { }

		public Batch(System.ComponentModel.IContainer container) : base(container) { }

		public IPauseService Pauses { get { return PauseService; } }

		protected override void InitializeChildComponents() { Child = new Part(Components); }

		protected override void UserRun()
		{
			Calls.Add("UserRun");
			if (Failure != null) throw Failure;
			// Incomplete means leave the outcome alone, so J4's first run shows the outcome the
			// base picks, Complete.
			if (Result != Outcome.Incomplete) SetOutcome(Result);
		}

		protected override void PublishResult() { Calls.Add("PublishResult"); }
	}

	// Runs until told to finish, passing a pause point on each round.
	public class Looper : TmExecutable
	{
		public readonly ManualResetEvent Started = new ManualResetEvent(false);
		/// <summary>
		/// Volatile because the test thread sets it while the worker keeps reading it.
		/// </summary>
		public volatile bool Finish;

		public Looper() { }

		public Looper(System.ComponentModel.IContainer container) : base(container) { }

		protected override void UserRun()
		{
			Started.Set();
			while (!Finish)
			{
				// This is the pause point: a pause holds the worker here, and a stop or abort ends
				// the loop without Finish being set.
				PauseService.Check(this);
				Thread.Yield();
			}
		}
	}

	// Its own states leave out the way from Assembled to Settingup.
	public class Drawer : Batch
	{
		protected override void CreateAndAddStates(ref StateTable states)
		{
			base.CreateAndAddStates(ref states);
			states[(int)TmExecutableState.Assembled].RemoveTransition((int)TmExecutableState.Settingup);
		}
	}

	/// <summary>
	/// The category name is the prefix of the policy key set in J5_PoliciesChangeTheResult, giving
	/// each subclass its own setting.
	/// </summary>
	[TmComponentCategory("NoErrorState")]
	public class NoErrorStateBatch : Batch { }

	[TmComponentCategory("Graded")]
	public class GradedBatch : Batch { }

	[TmComponentCategory("Lenient")]
	public class LenientBatch : Batch { }

	public class ExecutableTests
	{
		internal static Thread Start(ThreadStart work, List<Exception> errors)
		{
			Thread thread = new Thread(() =>
			{
				// Exceptions from Run are collected instead of escaping the thread, so a test can
				// assert none occurred. The lock guards the shared list.
				try { work(); }
				catch (Exception e) { lock (errors) errors.Add(e); }
			});
			thread.Start();
			return thread;
		}

		[Fact]
		public void J4_RunAssemblesSetsUpRunsPublishesStopsAndCleansUp()
		{
			Batch batch = new Batch();
			List<TmExecutableState> seen = new List<TmExecutableState>();
			batch.StateChanged += (s, e) => seen.Add(e.State);

			batch.Run();

			Assert.Equal(new[] { TmExecutableState.Assembling, TmExecutableState.Assembled, TmExecutableState.Settingup, TmExecutableState.Setup,
				TmExecutableState.Running, TmExecutableState.Stopped, TmExecutableState.Cleaningup, TmExecutableState.Cleanedup }, seen.ToArray());
			Assert.Equal(new[] { "UserRun", "PublishResult" }, batch.Calls);
			Assert.Equal(Outcome.Complete, batch.Outcome);

			batch.Result = Outcome.Pass;
			batch.AutoCleanup = false;
			// A second Run starts from Cleanedup. With AutoCleanup off it stops at Stopped and
			// keeps the outcome UserRun set.
			batch.Run();

			Assert.Equal(TmExecutableState.Stopped, batch.State);
			Assert.Equal(Outcome.Pass, batch.Outcome);
			batch.ClearOutcome();
			Assert.Equal(Outcome.NotRun, batch.Outcome);

			Drawer drawer = new Drawer();
			drawer.Assemble();
			Assert.Throws<InvalidStateTransitionException>(() => drawer.Setup());
		}

		[Fact]
		public void J5_ExceptionInUserRunGoesToErrorAndClearRecovers()
		{
			Batch batch = new Batch { Failure = new InvalidOperationException("broken") };

			// The very exception object thrown in UserRun is rethrown, not wrapped.
			Assert.Same(batch.Failure, Assert.Throws<InvalidOperationException>(() => batch.Run()));
			Assert.Equal(TmExecutableState.Error, batch.State);
			Assert.Equal(Outcome.Error, batch.Outcome);

			batch.Clear();
			batch.Failure = null;
			batch.Run();

			Assert.Equal(Outcome.Complete, batch.Outcome);
		}

		[Fact]
		public void J5_PoliciesChangeTheResult()
		{
			NoErrorStateBatch noErrorState = new NoErrorStateBatch { Failure = new InvalidOperationException("broken") };
			GradedBatch graded = new GradedBatch { Result = Outcome.Indeterminate };
			LenientBatch lenient = new LenientBatch();
			ConfigurationData.SetData(noErrorState, "NoErrorState.TransitionToErrorStateOnException", false);
			ConfigurationData.SetData(graded, "Graded.SetIndeterminateTo", Outcome.Fail);
			ConfigurationData.SetData(lenient, "Lenient.ThrowOnInvalidTransition", false);

			Assert.Throws<InvalidOperationException>(() => noErrorState.Run());
			graded.Run();
			// Even with ThrowOnInvalidTransition set to false, Resume on a fresh component throws
			// and leaves the state at Error.
			Assert.Throws<InvalidStateTransitionException>(() => lenient.Resume());

			// With TransitionToErrorStateOnException false, the exception still reaches the
			// caller, but the run ends in Stopped instead of Error.
			Assert.Equal(TmExecutableState.Stopped, noErrorState.State);
			// SetIndeterminateTo turns the Indeterminate outcome that UserRun set into Fail.
			Assert.Equal(Outcome.Fail, graded.Outcome);
			Assert.Equal(TmExecutableState.Error, lenient.State);
		}

		[Fact]
		public void J6_PauseHoldsTheRunAndResumeLetsItFinish()
		{
			Looper looper = new Looper();
			ManualResetEvent paused = new ManualResetEvent(false);
			List<TmExecutableState> seen = new List<TmExecutableState>();
			looper.StateChanged += (s, e) => { lock (seen) seen.Add(e.State); if (e.State == TmExecutableState.Paused) paused.Set(); };
			List<Exception> errors = new List<Exception>();
			Thread worker = Start(looper.Run, errors);
			Assert.True(looper.Started.WaitOne(5000));

			looper.Pause();
			Assert.True(paused.WaitOne(5000));
			looper.Finish = true;
			// Finish is already true, so a running worker would end. A timed-out Join shows it is
			// held at the pause point.
			Assert.False(worker.Join(200));
			looper.Resume();

			Assert.True(worker.Join(5000));
			Assert.Empty(errors);
			// The first four entries are assembly and setup. From index 4 come Running, Pausing,
			// Paused, Running again and Stopped.
			Assert.Equal(new[] { TmExecutableState.Running, TmExecutableState.Pausing, TmExecutableState.Paused, TmExecutableState.Running, TmExecutableState.Stopped },
				seen.GetRange(4, 5).ToArray());
			Assert.Equal(TmExecutableState.Cleanedup, looper.State);
			Assert.Equal(Outcome.Complete, looper.Outcome);
		}

		[Fact]
		public void J6_StopCleansUpAndAbortLeavesStopped()
		{
			foreach (bool abort in new[] { false, true })
			{
				Looper looper = new Looper();
				List<Exception> errors = new List<Exception>();
				Thread worker = Start(looper.Run, errors);
				Assert.True(looper.Started.WaitOne(5000));

				if (abort) looper.Abort(); else looper.Stop();

				Assert.True(worker.Join(5000));
				Assert.Empty(errors);
				// Stop and Abort both give the outcome Abort, and empty errors shows Run threw for
				// neither. Only Stop goes on to clean up.
				Assert.Equal(Outcome.Abort, looper.Outcome);
				Assert.Equal(abort ? TmExecutableState.Stopped : TmExecutableState.Cleanedup, looper.State);
			}
		}

		[Fact]
		public void ResumeWhenNotPausedThrows()
		{
			Batch batch = new Batch();

			InvalidStateTransitionException e = Assert.Throws<InvalidStateTransitionException>(() => batch.Resume());

			Assert.Equal("Cannot transition to Resume from the UnAssembled state.", e.Message);
			Assert.Equal(TmExecutableState.UnAssembled, batch.State);
		}
	}
}
