/*
 * Tests for TmComponent's life cycle, parent and child wiring, runtime property listing and
 * restore. They use small subclasses that each add one hook: Part fails its assembly on demand and
 * exposes protected members, Rack builds one Part child, and Shelf drops one transition. The tests
 * assert exact state sequences, event order and exception texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Agilent.TMFramework.ComponentModel;
using Agilent.TMFramework.ComponentModel.Exceptions;
using Agilent.TMFramework.ComponentModel.StateMachine;
using Agilent.TMFramework.ComponentModel.Utility;
using Xunit;

// The library keeps its default service provider in a static; tests share it one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Agilent.TMFramework.ComponentModel.Tests
{
	public class Part : TmComponent
	{
		public bool FailAssemble;

		public Part() { }

		public Part(IContainer container) : base(container) { }

		/// <summary>
		/// This is the only property in the Measure category, so J3's category filter expects
		/// exactly this one back.
		/// </summary>
		[Category("Measure")]
		public double Level { get; set; }

		/// <summary>
		/// It is public, but RuntimeBrowsableAttribute marks it not browsable, so the runtime
		/// listing must leave it out.
		/// </summary>
		[RuntimeBrowsable(false)]
		public int Hidden { get; set; }

		/// <summary>
		/// Exposes the protected PauseService so a test can compare it with the service a parent
		/// executable hands out.
		/// </summary>
		public IPauseService Pauses { get { return PauseService; } }

		/// <summary>
		/// Exposes the protected DeserializeObject, which J15 feeds Base64 text of BinaryFormatter
		/// bytes.
		/// </summary>
		public object Restore(string serialized) { return DeserializeObject(serialized); }

		protected override void UserAssemble()
		{
			if (FailAssemble) throw new InvalidOperationException("assemble failed");
		}
	}

	public class Rack : TmComponent
	{
		public Part Child;

		public Rack(IContainer container) : base(container) { }

		/// <summary>
		/// Creating the child with Components as its container makes it a child. J2 expects it to
		/// be the only entry in ChildComponents, and its state changes to reach ChildStateChanged.
		/// </summary>
		protected override void InitializeChildComponents() { Child = new Part(Components); }
	}

	// Its own states leave out the way from Assembled to Settingup.
	public class Shelf : TmComponent
	{
		protected override void CreateAndAddStates(ref StateTable states)
		{
			base.CreateAndAddStates(ref states);
			// Removing this one transition from the base table makes Setup from Assembled invalid,
			// while Assemble still works.
			states[(int)TmComponentState.Assembled].RemoveTransition((int)TmComponentState.Settingup);
		}
	}

	public class ComponentTests
	{
		[Fact]
		public void J1_LifeCycleWalksTheStatesWithOneEventEach()
		{
			Part part = new Part();
			List<string> seen = new List<string>();
			part.StateChanged += (s, e) => seen.Add(e.PreviousState + ">" + e.State);

			part.Assemble();
			part.Setup();
			part.Cleanup();
			part.Clear();

			// Clear from Cleanedup goes through Clearing back to Assembled. From Error, in the
			// later test, Clear goes to UnAssembled instead.
			Assert.Equal(new[] { "UnAssembled>Assembling", "Assembling>Assembled", "Assembled>Settingup", "Settingup>Setup",
				"Setup>Cleaningup", "Cleaningup>Cleanedup", "Cleanedup>Clearing", "Clearing>Assembled" }, seen);

			Shelf shelf = new Shelf();
			shelf.Assemble();
			Assert.Throws<InvalidStateTransitionException>(() => shelf.Setup());
		}

		[Fact]
		public void J2_ParentReportsChildStateChangesAndListsChildren()
		{
			Rack parent = new Rack(new TmContainer());
			List<TmComponentState> seen = new List<TmComponentState>();
			parent.ChildStateChanged += (s, e) => seen.Add(((TmComponentChildStateChangeEventArgs)e).State);

			parent.Assemble();
			parent.Child.Assemble();

			Assert.Same(parent.Child, Assert.Single(((ITmRuntime)parent).ChildComponents.Cast<object>()));
			// Exactly two entries means the parent's own Assemble adds nothing here. Only the
			// child's Assemble is reported, one event per state it passes.
			Assert.Equal(new[] { TmComponentState.Assembling, TmComponentState.Assembled }, seen.ToArray());
		}

		[Fact]
		public void J3_RuntimePropertiesLeaveOutHiddenOnesAndFilterByAttribute()
		{
			ITmRuntime runtime = new Part();

			List<string> names = runtime.GetProperties().Cast<PropertyDescriptor>().Select(p => p.Name).ToList();
			PropertyDescriptorCollection measured = runtime.GetProperties(BindingFlags.Default, new Attribute[] { new CategoryAttribute("Measure") });

			Assert.Contains("Level", names);
			// ReportingName is not declared in Part yet is listed, while ImplementedStates, also
			// not declared in Part, must be left out.
			Assert.Contains("ReportingName", names);
			Assert.DoesNotContain("Hidden", names);
			Assert.DoesNotContain("ImplementedStates", names);
			Assert.Equal("Level", Assert.Single(measured.Cast<PropertyDescriptor>()).Name);
		}

		[Fact]
		public void J15_DeserializeObjectReturnsWhatWasSerialized()
		{
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, new List<int> { 3, 5 });

			object restored = new Part().Restore(Convert.ToBase64String(stream.ToArray()));

			Assert.Equal(new List<int> { 3, 5 }, restored);
		}

		[Fact]
		public void SetupOnUnassembledComponentAssemblesFirst()
		{
			Part part = new Part();
			List<TmComponentState> seen = new List<TmComponentState>();
			part.StateChanged += (s, e) => seen.Add(e.State);

			// Setup on an unassembled component runs the assembly steps first, so one call yields
			// all four states.
			part.Setup();

			Assert.Equal(new[] { TmComponentState.Assembling, TmComponentState.Assembled, TmComponentState.Settingup, TmComponentState.Setup }, seen.ToArray());
		}

		[Fact]
		public void InvalidTransitionThrowsWithTextNamingBothStates()
		{
			Part part = new Part();

			InvalidStateTransitionException e = Assert.Throws<InvalidStateTransitionException>(() => part.Cleanup());

			Assert.Equal("Cannot transition to Cleaningup from the UnAssembled state.", e.Message);
			Assert.Equal(TmComponentState.UnAssembled, part.State);
		}

		[Fact]
		public void ErrorInUserAssembleLeavesErrorAndClearReturnsToUnassembled()
		{
			Part part = new Part { FailAssemble = true };

			Assert.Throws<InvalidOperationException>(() => part.Assemble());
			// The exception from UserAssemble reaches the caller, and the component is left in
			// Error.
			Assert.Equal(TmComponentState.Error, part.State);

			part.Clear();

			Assert.Equal(TmComponentState.UnAssembled, part.State);
		}

		[Fact]
		public void TransitionAfterDisposeThrowsObjectExpose()
		{
			Part part = new Part();
			part.Dispose();

			// After Dispose, a transition such as Assemble is refused with ObjectExposeException
			// rather than a state error.
			Assert.Throws<ObjectExposeException>(() => part.Assemble());
		}

		[Fact]
		public void ChildrenOfAnExecutableGetItsPauseService()
		{
			Batch batch = new Batch();

			batch.Assemble();

			// Batch is defined with the executable tests. Its child must get the very instance the
			// batch serves as IPauseService, so both share one set of requests.
			Assert.Same(((IServiceProvider)batch).GetService(typeof(IPauseService)), batch.Child.Pauses);
		}
	}
}
