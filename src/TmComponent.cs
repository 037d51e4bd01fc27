using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Reflection;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using Agilent.TMFramework.ComponentModel.Utility;
using Agilent.TMFramework.ComponentModel.StateMachine;
using Agilent.TMFramework.ComponentModel.Exceptions;

namespace Agilent.TMFramework.ComponentModel
{
    /// <summary>
    /// Provides the base for implementing a TM environment-aware component.
    /// </summary>
    /// <remarks>
    /// <para>For TM applications, this component should be the base class for all components in your test and measurement application. This component provides the standard properties and behavior that TM components support.</para>
    /// </remarks>
    [ToolboxBitmapAttribute(typeof(TmComponent), "Common.TMComponent.bmp")]
    public class TmComponent : Component, ITmComponent, ITmRuntime
    {
        private const int tmComponentState_Disposing = (int)TmComponentState.Disposing;
        private const int tmComponentState_UnAssembled = (int)TmComponentState.UnAssembled;
        private const int tmComponentState_Assembling = (int)TmComponentState.Assembling;
        private const int tmComponentState_Clearing = (int)TmComponentState.Clearing;
        private const int tmComponentState_Assembled = (int)TmComponentState.Assembled;
        private const int tmComponentState_Cleanedup = (int)TmComponentState.Cleanedup;
        private const int tmComponentState_Settingup = (int)TmComponentState.Settingup;
        private const int tmComponentState_Setup = (int)TmComponentState.Setup;
        private const int tmComponentState_Cleaningup = (int)TmComponentState.Cleaningup;
        private const int tmComponentState_Running = (int)TmComponentState.Running;
        private const int tmComponentState_Error = (int)TmComponentState.Error;

        private State m_currentState;
        private State m_erroredState = null;
        private bool m_disposeCalled = false;
        private int m_destinationStateValue;
        private string m_reportingName;
        private string m_locator;
        private string m_componentCategory = String.Empty;
        private TmChildStateChangeEventHandler mevent_ChildStateChanged = null;
        private TmComponentStateChangeEventHandler mevent_TmComponentStateChange = null;
        private IPauseService m_PauseService = null;
        private IConfigurationDataService m_ConfigurationDataService = null;
         private object syncRoot = new object();
        private bool m_destinationStateSet = false;
        private int m_disposeCount;
        private TmContainer m_children;

        /// <summary>
        /// Provides protected access to the component's private current state.
        /// </summary>
        /// <remarks>
        /// <para>Derived classes can access the current state to compare the component's functioning when the current state is or is not equal to a specific TM standard state.</para>
        /// </remarks>
        [RuntimeBrowsable(false)]
        [PublishAction(PublishActions.DoNotPublish)]
        protected State CurrentState
        {
            get { return m_currentState; }
        }

        /// <summary>
        /// Provides protected access to the component's error state.
        /// </summary>
        /// <remarks>
        /// <para>Derived classes require access to the error state when a derived component transitions its state machine to a TM standard error state.</para>
        /// </remarks>
      [RuntimeBrowsable(false)]
        [PublishAction(PublishActions.DoNotPublish)]
        protected State ErroredState
        {
            get { return m_erroredState; }
            set { m_erroredState = value; }
        }

        /// <summary>
        /// Provides protected access to the component's internally-managed destination state.
        /// </summary>
        /// <remarks>
        /// <para>Derived classes can use this protected property to identify the destination state of the component while the component is internally processing a multi-step state transition. For example, assembling a component at its <see cref="TmComponentState.Assembled">Assembled</see> 
        /// state may require several code paths. Each unique code path can use this information to determine if it should continue processing. This internally-managed destination value is separate from the externally-accessible <see cref="TmComponent.State">State</see> property.</para>
        /// </remarks>
        [PublishAction(PublishActions.DoNotPublish)]
        [RuntimeBrowsable(false)]
        protected int DestinationStateValue
        {
            get { return m_destinationStateValue; }
            set { m_destinationStateValue = value; }
        }

        /// <summary>
        /// Provides protected access to the component's dispose state.
        /// </summary>
        /// <remarks>
        /// <para>Derived components may need to determine if <see cref="TmComponent.UserDispose">UserDispose</see> was called as a result of a call to <see cref="TmComponent.Dispose">Dispose</see> or, 
        /// because <see cref="TmComponent.UserDispose">UserDispose</see> can be called more than once. This protected property provides that information to classes derived from <see cref="TmComponent">TmComponent</see>.</para>
        /// </remarks>
        [RuntimeBrowsable(false)]
        [PublishAction(PublishActions.DoNotPublish)]
        protected bool DisposeCalled
        {
            get { return m_disposeCalled; }
            set { m_disposeCalled = value; }
        }

        /// <summary>
        /// Provides protected access to the component's category that was applied by the component author.
        /// </summary>
        /// <remarks>
        /// <para>Derived classes may need to access values based on the category that specialized the derived class, such as interrogation of configuration settings. This protected property provides 
        /// that information only to classes derived from <see cref="TmComponent">TmComponent</see>.</para>
        /// </remarks>
        [PublishAction(PublishActions.DoNotPublish)]
        protected string ComponentCategory
        {
            get
            {
                if (m_componentCategory == string.Empty)
                {
                    TmComponentCategoryAttribute catAttribute = (TmComponentCategoryAttribute)TypeDescriptor.GetAttributes(this)[typeof(TmComponentCategoryAttribute)];

                    if (catAttribute == null)
                        m_componentCategory = "TmComponent";
                    else
                    {
                        m_componentCategory = catAttribute.Category;
                        if (string.Compare(m_componentCategory, string.Empty) <= 0) m_componentCategory = "TmComponent";
                    }
                }
                return m_componentCategory;
            }
        }

        /// <summary>
        /// Provides a utility function to add the state information for a <see cref="StateTable">StateTable</see> to the <see cref="TmComponentState">TmComponentState</see> enum. This function would be useful when customizing the states for the derived component, for example, creating a derived state.
        /// </summary>
        /// <param name="enumType">The <see cref="Type">Type</see> of the enumerated type that you will be adding states to.</param>
        /// <param name="states">A reference to the StateTable that will be used when invoking the component's <see cref="TmComponent.CreateAndAddStates">CreateAndAddStates</see> method.</param>
        protected void AddStatesToEnum(Type enumType, ref StateTable states)
        {
            foreach (DictionaryEntry stateEntry in states)
            {
                State currentStateEntry = (State)stateEntry.Value;
                currentStateEntry.SetEnumValue(enumType, Enum.ToObject(enumType, currentStateEntry.Value));
            }
        }

        /// <summary>
        /// Returns the container that holds the TM child components for the specific <see cref="TmComponent">TmComponent</see>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// You can access the container that holds the TM child components, in ASP.NET-type programming you can use this: <example>TmComponentInstance.Components.Add(childTM)</example> 
        /// However, <see cref="TmComponent.UserAssemble">UserAssemble</see> and <see cref="TmComponent.UserDispose">UserDispose</see> handle the container for your component automatically and will make you aware of the creation of each child component via their respective events, <see cref="TmComponent.OnChildStateChangeEvent">OnChildStateChangeEvent</see> and <see cref="TmComponent.UserDispose">UserDispose</see>.
        /// </para>
        /// </remarks>
        [RuntimeBrowsable(false)]
        [PublishAction(PublishActions.DoNotPublish)]
        protected IContainer Components
        {
            get
            {
                if (m_children == null)
                {
                    if (this is IServiceProvider)
                    {
                        m_children = new TmContainer(this as IServiceProvider);
                    }
                    else if (Site != null)
                    {
                        m_children = new TmContainer(Site);
                    }
                }
                return m_children;
            }
        }

        /// <summary>
        /// Provides a high-level method that can be used to handle the child component firing <see cref="TmComponentStateChangeEventHandler">TmComponentStateChangeEventHandler</see>.
        /// </summary>
        /// <param name="sender">The <see cref="Object">Object</see> that was interrogated for the new event string and is passed onto the <see cref="TmChildStateChangeEventHandler">TmChildStateChangeEventHandler</see>.</param>
        /// <param name="e">The <see cref="TmComponentStateChangeEventArgs">TmComponentStateChangeEventArgs</see> that holds information about the interrogated event and is passed onto the <see cref="TmChildStateChangeEventHandler">TmChildStateChangeEventHandler</see>. </param>
        protected virtual void TmChildEventListener(object sender, TmChildStateChangeEventArgs e)
        {
            OnChildStateChangeEvent(e);
        }

        /// <summary>
        /// Provides a method that can be used to handle the child component firing the <see cref="TmComponentHelper">NET ComponentStateChangeEvent</see>, which is in turn listened to by the <see cref="TmComponentChildEventListener">TmComponentChildEventListener</see>.
        /// </summary>
        /// <param name="sender">The Object that was sender on the child component</param>
        /// <param name="e">The TmComponentStateChangeEventArgs that hold information about the ComponentStateChangeEvent on the child component.</param>
        protected virtual void TmComponentChildEventListener(object sender, TmComponentStateChangeEventArgs e)
        {
            OnChildStateChangeEvent(new TmComponentChildStateChangeEventArgs(sender as ITmComponent, e.PreviousState, e.State));
        }

        /// <summary>
        /// Provides a simplified method that can be used to handle the child component firing the TmExecutableStateChangeEvent, which is in turn listened to by the TmExecutableChildEventListener.
        /// </summary>
        /// <param name="sender">The Object that was sender on the child component</param>
        /// <param name="e">The TmExecutableStateChangeEventArgs that hold information about the TmExecutableStateChangeEvent on the child component.</param>
        protected virtual void TmExecutableChildEventListener(object sender, TmExecutableStateChangeEventArgs e)
        {
            OnChildStateChangeEvent(new TmExecutableChildStateChangeEventArgs(sender as ITmExecutable, e.PreviousState, e.State));
        }

        /// <summary>
        /// Fires when the child component's <see cref="TmChildStateChangeEventHandler">TmChildStateChangeEventHandler</see> occurs.
        /// </summary>
        public event TmChildStateChangeEventHandler ChildStateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mevent_ChildStateChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mevent_ChildStateChanged -= value;
            }
        }

        /// <summary>
        /// Fires the <see cref="ChildStateChanged">ChildStateChanged</see> event.
        /// </summary>
        /// <param name="e">The <see cref="TmChildStateChangeEventArgs">TmChildStateChangeEventArgs</see> common to all TM components that hold state information about the state change. This is passed to any listeners registered with the <see cref="ChildStateChanged">ChildStateChanged</see> event, which can then use it to assess the state change.</param>
        protected virtual void OnChildStateChangeEvent(TmChildStateChangeEventArgs e)
        {
            if (mevent_ChildStateChanged != null)
                mevent_ChildStateChanged(this, e);
        }

        /// <summary>
        /// Provides a deserialization utility function that can be used to deserialize objects serialized as a string.
        /// </summary>
        /// <param name="serializedValue">The Serialized string to deserialize.</param>
        protected virtual Object DeserializeObject(string serializedValue)
        {
            byte[] serializedByteArray = Convert.FromBase64String(serializedValue);
            MemoryStream receivingStream = new MemoryStream(serializedByteArray);
            BinaryFormatter bFormatter = new BinaryFormatter();
            return bFormatter.Deserialize(receivingStream);
        }
        /// <summary>
        /// Provides the Pause Service.
        /// </summary>
        [PublishAction(PublishActions.DoNotPublish)]
        [RuntimeBrowsable(false)]
        protected IPauseService PauseService
        {
            get
            {
                if (m_PauseService == null)
                {
                    m_PauseService = (IPauseService)GetService(typeof(IPauseService));
                }
                return m_PauseService;
            }
        }

        /// <summary>
        /// Provides the Configuration Data Service.
        /// </summary>
        [PublishAction(PublishActions.DoNotPublish)]
        [RuntimeBrowsable(false)]
        protected IConfigurationDataService ConfigurationDataService
        {
            get
            {
                if (m_ConfigurationDataService == null)
                {
                    m_ConfigurationDataService = (IConfigurationDataService)GetService(typeof(IConfigurationDataService));
                }
                return m_ConfigurationDataService;
            }
        }

        /// <summary>
        /// Provides a method to retrieve system policies through the configuration data service.
        /// </summary>
        /// <param name="key">The path used to locate the policy, e.g. TmComponent.ThrowOnInvalidTransition</param>
        /// <param name="defaultValue">The value that will be returned if the key was not found</param>
        /// <returns>The policy value, or the default value if no configuration data service is available.</returns>
        protected object GetPolicy(string key, object defaultValue)
        {
            if (ConfigurationDataService == null)
            {
                return defaultValue;
            }

            return ConfigurationDataService.GetData(this, key, defaultValue);
        }

        /// <summary>
        /// Transitions the component to a new state.
        /// </summary>
        /// <param name="toStateValue">The value of the state of the new state to which the state machine will transitions.</param>
        /// <param name="allowAsynchronous">True if the transition may run without taking the component's lock, False if the transition runs under the lock.</param>
        protected virtual void TransitionTo(int toStateValue, bool allowAsynchronous)
        {
            if (m_disposeCount > 0)
            {
                throw new ObjectExposeException(SR.GetString(SR.ObjectExposeException));
            }
            //lookup the state
            State toState = ImplementedStates[toStateValue];
            State fromState;

            if (allowAsynchronous)
            {
                fromState = TransitionToState(toState);
            }
            else
            {
                lock (syncRoot)
                {
                    fromState = TransitionToState(toState);
                }
            }

            OnStateChanged(fromState, toState);
        }
        //Performs the actual state transition work
        private State TransitionToState(State toState)
        {
            if (m_currentState != null)
            {
                if (toState == null)
                {
                    throw new TmException(SR.GetString(SR.CriticalStateMachineError));
                }

                if ((!m_destinationStateSet) || (toState.Value == tmComponentState_Error))
                {
                    m_destinationStateValue = toState.TransitionedState;
                    m_destinationStateSet = true;
                }

                m_currentState.TransitionTo(toState, this);

                State fromState = m_currentState;
                m_currentState = toState;
                //keep our destination state value in synch with our real current state.
                if (m_currentState.Value == m_destinationStateValue)
                {
                    m_destinationStateSet = false;
                }
                return fromState;
            }
            else
            {
                if (toState.Value == tmComponentState_UnAssembled)
                {
                    m_currentState = toState;
                    return toState;
                }
                else
                {
                    throw new InvalidStateTransitionException(SR.GetString(SR.InvalidStateTransitionException));
                }
            }
        }
        /// <summary>
        /// Transitions the component to a new state.
        /// </summary>
        /// <param name="state">The <see cref="TmComponentState">TmComponentState</see> of the component.</param>
        protected void TransitionTo(TmComponentState state)
        {
            TransitionTo((int)state, false);
        }

        /// <summary>
        /// Determines the next state when an Exception has been encountered.
        /// The Exception could be from anywhere within the component boundary and the
        /// value for transitionToErrorState must be based on the locale of where the Exception
        /// occurred.
        /// </summary>
        protected virtual bool HandleException(Exception e)
        {
            return HandleException(e, true);
        }
        /// <summary>
        /// Determines the next state when an Exception has been encountered.
        /// The Exception could be from anywhere within the component boundary and the
        /// value for transitionToErrorState must be based on the locale of where the Exception
        /// occurred.
        /// </summary>
        protected virtual bool HandleException(Exception e, bool transitionToErrorState)
        {
            if (e is InvalidStateTransitionException && (bool)GetPolicy(ComponentCategory + ".ThrowOnInvalidTransition", true))
            {
                return true;
            }

            if (e is ThreadStateException || e is ThreadAbortException || e is AbortedException || e is StoppedException)
            {

                if (State == TmComponentState.Settingup)
                {
                    Cleanup();
                    return true;
                }
                //Setup is done. No need to go to error state since the resources are still intact.
                //Just rethrow.
                else if (State == TmComponentState.Running)
                {
                    return true;
                }
                else
                {
                    try
                    {
                        TransitionTo(TmComponentState.Error);
                    }
                    catch (Exception)
                    {
                        m_currentState = ImplementedStates[tmComponentState_Error];
                    }
                    return true;
                }
            }

            if (transitionToErrorState)
            {
                if (ErroredState == null)
                {
                    ErroredState = this.CurrentState;
                    try
                    {
                        TransitionTo(TmComponentState.Error);
                    }
                    catch (Exception)
                    {
                        m_currentState = ImplementedStates[tmComponentState_Error];
                    }
                    return true;
                }
                else
                {
                    m_currentState = ImplementedStates[tmComponentState_Error];
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Initializes the component properties to their default values. For example, derived classes can override this method to initialize the component.
        /// </summary>
        /// <remarks>
        /// <para>You should not call this method since the TM Framework only calls this method.</para>
        /// </remarks>
        protected virtual void InitializeProperties()
        {
            ErroredState = null;
        }

        private bool m_childComponentsCreated = false;

        /// <summary>
        /// Returns a Boolean value that indicates if the child components have been created.
        /// </summary>
        /// <remarks>
        /// <para>Derived classes may need to know if the child components have been created, for example, hide/show properties.</para>
        /// </remarks>
        [PublishAction(PublishActions.DoNotPublish)]
        protected bool ChildComponentsCreated
        {
            get { return m_childComponentsCreated; }
        }

        /// <summary>
        /// Invoke this method from your derived class to add components to the container of a specific <see cref="TmComponent">TmComponent</see>.
        /// </summary>
        /// <remarks>
        /// <para>You should not need to add method content in your derived classes implementation of this method.</para>
        /// </remarks>
        protected virtual void CreateChildComponents()
        {
            m_childComponentsCreated = true;
            InitializeChildComponents();

            if (Components == null)
            {
                return;
            }

            //When CreateChildComponents is called, the Components container is already
            //populated with the child components passed to UserAssemble. This means
            //that we can now get the reference to the Components container and process the
            //children based on their interface type.
            foreach (Component childComponent in Components.Components)
            {
                if (childComponent is ITmExecutable)
                {
                    (childComponent as ITmExecutable).StateChanged -= new TmExecutableStateChangeEventHandler(TmExecutableChildEventListener);
                    (childComponent as ITmExecutable).StateChanged += new TmExecutableStateChangeEventHandler(TmExecutableChildEventListener);
                }
                else if (childComponent is ITmComponent)
                {
                    (childComponent as ITmComponent).StateChanged -= new TmComponentStateChangeEventHandler(TmComponentChildEventListener);
                    (childComponent as ITmComponent).StateChanged += new TmComponentStateChangeEventHandler(TmComponentChildEventListener);
                }

                //Attach this to the special TFF event regardless if this is a TM component or TM Executable.
                if (childComponent is ITmComponent)
                {
                    (childComponent as ITmComponent).ChildStateChanged -= new TmChildStateChangeEventHandler(TmChildEventListener);
                    (childComponent as ITmComponent).ChildStateChanged += new TmChildStateChangeEventHandler(TmChildEventListener);
                }
            }
        }

        /// <summary>
        /// This method is provided for script-editing environments like the .NET Framework Forms Designer, so that the editing environment can manage the set of child components at design time, then add the children back into the collection at runtime.
        /// </summary>
        /// <remarks>
        /// <para>The environment, the .NET Framework Forms Designer, provides the code for this method therefore, you need not add any code to this method. However, if you wanted to add child components to a TM component through code 
        /// then invoke the (c#: Add/VB: Add) method on the <see cref="TmComponentHelper.Components">Components</see> component property.</para>
        /// </remarks>
        protected virtual void InitializeChildComponents()
        {
        }

        /// <summary>
        /// Implement this method in your derived class to gather the resources needed to use the component. 
        /// The <see cref="TmComponent"/> is in the <see cref="TmComponentState.Assembling"/> state while this method runs and 
        /// transitions to the <see cref="TmComponentState.Assembled"/> state after it returns.
        /// </summary>
        /// <remarks>
        /// <para>Typically, derived classes will create child components and add them to the agent's <see cref="Components"/> collection to successfully complete this method. You can 
        /// add other code to transition guard on the transition from <see cref="TmComponentState.Assembling"/> to <see cref="TmComponentState.Assembled"/>; however, a call to 
        /// the base implementation must be the first line of code in your implementation if you override this method. This allows the base to transition to the correct intermediate 
        /// state before your code is called and ensures your component is assembled before completing the assemble step.</para>
        ///
        /// <para>The derived component may choose to override the ChildComponentCreated method instead of overriding CreateChildComponents. This is fine and will be called before
        /// the child components are created in cases where the base class should perform special processing of the child components class members such as listening for events. However,
        /// if you do not override this but override UserAssemble then you must call the base implementation for CreateChildComponents as the first line of your UserAssemble method.
        /// </para>
        /// </remarks>
        protected virtual void UserAssemble()
        {
        }

        /// <summary>
        /// Implement this method in your derived class to initialize your component.
        /// <see cref="TmComponent"/> is in the <see cref="TmComponentState.Settingup"/> state while this method runs and 
        /// transitions to the <see cref="TmComponentState.Setup"/> state after it returns.
        /// </summary>
        /// <remarks>
        /// <para>You can add other code to transition guard on the transition from <see cref="TmComponentState.Settingup"/> to <see cref="TmComponentState.Setup"/>; however, a call to 
        /// the base implementation must be the first line of code in your implementation if you override this method. This allows the base to transition to the correct intermediate 
        /// state before your code is called.</para> 
        /// </remarks>
        protected virtual void UserSetup()
        {
        }

        /// <summary>
        /// Implement this method in your derived class to perform cleanup after running the component. The TmComponent is in the <see cref="TmComponentState.Cleaningup"/> state while this method runs and 
        /// transitions to the <see cref="TmComponentState.Cleanedup"/> state after it returns.
        /// </summary>
        /// <remarks>
        /// <para>You can add other code to transition guard on the transition from <see cref="TmComponentState.Cleaningup"/> to <see cref="TmComponentState.Cleanedup"/>; however, a call to 
        /// the base implementation must be the first line of code in your implementation if you override this method. This allows the base to transition to the correct intermediate 
        /// state before your code is called.</para>
        /// </remarks>        
        protected virtual void UserCleanup()
        {
        }

        /// <summary>
        /// Implement this method in your derived class to reset your child components and the component to their default values.
        /// </summary>
        /// <remarks>
        /// <para>You can add other code to transition guard on the transition from <see cref="TmComponentState.Clearing"/> to <see cref="TmComponentState.Assembled"/> or <see cref="TmComponentState.Unassembled"/>; however, a call to 
        /// the base implementation must be the first line of code in your implementation if you override this method. This allows the base to transition to the correct intermediate 
        /// state before your code is called, and allows your component to determine whether to transition to <see cref="TmComponentState.Assembled"/> or <see cref="TmComponentState.Unassembled"/>. The transition determination is based on the component's error state.</para>        
        /// <para>Depending on whether the component is in the error state there is a difference in the way the component's child components execute this method. If the component was in the error state then the child components will be disposed and 
        /// the child collection will be cleared to maintain the normal component state model. If not, then the child components will not be disposed since they (should) not have errors.</para>
        /// </remarks>        
        protected virtual void UserClear(bool toUnassembled)
        {
        }

        /// <summary>
        /// Implement this method in your derived class to release any resources associated with the component. This method is called by <see cref="Clear"/> if the component errored while unassembled, assembling or clearing.
        /// </summary>
        /// <remarks>
        /// <para>This is only invoked in two cases; one is if the component was in error prior to clearing. The other is when dispose is invoked that results in
        /// the components being disposed.</para>
        /// </remarks>        
        protected virtual void UserDispose()
        {
            if (Components != null)
            {
                foreach (Component childComponent in Components.Components)
                {
                    // Un-attach events
                    if (childComponent is ITmExecutable)
                    {
                        (childComponent as ITmExecutable).StateChanged -= new TmExecutableStateChangeEventHandler(TmExecutableChildEventListener);
                    }
                    else if (childComponent is ITmComponent)
                    {
                        (childComponent as ITmComponent).StateChanged -= new TmComponentStateChangeEventHandler(TmComponentChildEventListener);
                    }

                    //Detach from the special TFF event regardless if this is a TM component or TM Executable.
                    if (childComponent is ITmComponent)
                    {
                        (childComponent as ITmComponent).ChildStateChanged -= new TmChildStateChangeEventHandler(TmChildEventListener);
                    }
                    // If we're disposing, the Components container is disposed below,
                    // so we don't need to Dispose each child in our Components
                    // container manually.
                    if (State != TmComponentState.Disposing)
                    {
                        childComponent.Dispose();
                    }
                }

                // If we're disposing then we can dispose the container.

                if (State == TmComponentState.Disposing)
                {
                    Components.Dispose();
                }
            }
            m_childComponentsCreated = false;
        }

        /// <summary>
        /// Fires the <see cref="StateChanged">StateChanged</see> event to any listeners registered with it.
        /// </summary>
        /// <param name="fromState">The state that this component came from and passed onto any listeners registered with the <see cref="StateChanged">StateChanged</see> event.</param>
        /// <param name="toState">The state that this component is currently in and passed onto any listeners registered with the <see cref="StateChanged">StateChanged</see> event.</param>
        protected virtual void OnStateChanged(State fromState, State toState)
        {
            if (mevent_TmComponentStateChange != null)
                mevent_TmComponentStateChange(this, new TmComponentStateChangeEventArgs((TmComponentState)fromState.GetEnumValue(typeof(TmComponentState)), (TmComponentState)toState.GetEnumValue(typeof(TmComponentState))));
        }

        /// <summary>
        /// Transitions the component to the <see cref="TmComponentState.Disposing" /> state, releases its child components and disposes the component. Later calls have no effect.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Component.Dispose()" />; only then are the state transition and <see cref="UserDispose" /> performed.</param>
        protected override void Dispose(bool disposing)
        {
            if (m_disposeCount > 0)
            {
                return;
            }
            if (disposing)
            {
                m_disposeCalled = true;
                TransitionTo(TmComponentState.Disposing);

                //Call UserDispose before the call to base. This allows the containers to
                //still be non-null when we call UserDispose. After the call to base,
                //the containers are null.
                UserDispose();
            }

            if (System.Threading.Interlocked.Increment(ref m_disposeCount) != 1) return;

            base.Dispose(disposing);
        }


        /// <summary>
        /// This method is used to create and add the proper states needed to define the component. This is a protected virtual method and 
        /// should be fully understood before overriding this method.  Also, it may be confusing for others using such components with 
        /// this code previously implemented.
        /// </summary>
        protected virtual void CreateAndAddStates(ref StateTable states)
        {
            //Create the table to support both the numeric value and enumeration members
            // for the TmComponentState.
            try
            {
                states = new StateTable();
                states.Add(tmComponentState_UnAssembled, new UnAssembledState());
                states.Add(tmComponentState_Assembling, new AssemblingState());
                states.Add(tmComponentState_Assembled, new AssembledState());
                states.Add(tmComponentState_Settingup, new SettingupState());
                states.Add(tmComponentState_Setup, new SetupState());
                RunningState runningState = new RunningState();
                states.Add(tmComponentState_Running, runningState);
                states.Add(tmComponentState_Cleaningup, new CleaningupState());
                states.Add(tmComponentState_Cleanedup, new CleanedupState());
                states.Add(tmComponentState_Error, new ErrorState());
                states.Add(tmComponentState_Clearing, new ClearingState());
                states.Add(tmComponentState_Disposing, new DisposingState());

                //Add some valid transition paths.
                runningState.AddDirectTransition(tmComponentState_Running);
                runningState.AddCleanupToDisposeTransition();
                runningState.AddTransitionState(new TransitionPath(tmComponentState_Clearing, new string[] { "Cleanup" }, typeof(TmComponent)));
                runningState.AddTransitionState(new TransitionPath(tmComponentState_Settingup, new string[] { "Cleanup" }, typeof(TmComponent)));

                //Now add the state information to the enumeration for TmComponentState
                AddStatesToEnum(typeof(TmComponentState), ref states);
            }
            catch (Exception e)
            {
                throw new TmException(SR.GetString(SR.CriticalStateMachineError), e);
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required for designer support.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion


        /// <summary>
        /// Constructs an instance of TmComponent that will serve as the base for your instrument agent.
        /// </summary>
        /// <remarks>
        /// <para>This constructor requires that you create an instance of an <see cref="System.ComponentModel.IContainer">IContainer</see>
        /// to pass into this component.</para>
        /// </remarks>
        public TmComponent(IContainer container)
        {
            container.Add(this);

            //The base TmComponent starts out in the UnAssembled state
            TransitionTo(TmComponentState.UnAssembled);

            if (m_locator == null)
            {
                m_locator = this.GetType().Name;
            }

            m_reportingName = this.GetType().Name;

            InitializeComponent();
            InitializeProperties();
        }

        /// <summary>
        /// Constructs an instance of TmComponent that will serve as the base for your instrument agent.
        /// </summary>
        public TmComponent()
        {
            //The base TmComponent starts out in the UnAssembled state
            TransitionTo(TmComponentState.UnAssembled);

            if (m_locator == null)
            {
                m_locator = this.GetType().Name;
            }

            m_reportingName = this.GetType().Name;

            InitializeComponent();
            InitializeProperties();
        }

        /// <summary>
        /// Provides a string name property identified in TM packaging applications as the Reporting Name. Reporting Name identifies a single instance of a TM component to the user of the instrument agent.
        /// </summary>
        [Description("The name used to identify this component instance in reporting systems.")]
        public string ReportingName
        {
            get { return m_reportingName; }
            set { m_reportingName = value; }
        }

        /// <summary>
        /// Provides a string name property identified in TM packaging applications as the Locator. The Locator property identifies a single instrument agent to the user of the instrument agent.
        /// </summary>
        [Browsable(false)]
        [Description("Identifies the location of this component instance in its component hierarchy.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Locator
        {
            get { return m_locator; }
            set { m_locator = value; }
        }


        /// <summary>
        /// Provides a read-only property that enables you to determine the current state of the <see cref="TmComponentState">TmComponentState</see> of this component.
        /// </summary>
        [PublishAction(PublishActions.DoNotPublish)]
        [Browsable(false)]
        public TmComponentState State
        {
            get { return (TmComponentState)m_currentState.GetEnumValue(typeof(TmComponentState)); }
        }

        /// <summary>
        /// Provides a read-only property that enables you to determine the implemented states of this component.
        /// </summary>
        [RuntimeBrowsable(false)]
        [PublishAction(PublishActions.DoNotPublish)]
        [Browsable(false)]
        public virtual StateTable ImplementedStates
        {
            get
            {
                lock (m_tmComponentStates)
                {
                    StateTable states = (StateTable)m_tmComponentStates[GetType()];
                    if (states == null)
                    {
                        CreateAndAddStates(ref states);
                        m_tmComponentStates[GetType()] = states;
                    }

                    return states;
                }
            }
        }

        /// <summary>
        /// Provides a read-only property that returns a reference to a <see cref="ComponentCollection">ComponentCollection</see>. This collection contains all of the child components added to the <see cref="Components">Components</see> container.
        /// </summary>
        ComponentCollection ITmRuntime.ChildComponents
        {
            get
            {

                if (!ChildComponentsCreated)
                {
                    CreateChildComponents();
                }

                return Components.Components;
            }
        }

        private static Hashtable m_tmComponentStates = new Hashtable();
        private PropertyInfo[] m_propertyInfos = null;
        private BindingFlags m_currentBindingFlags;

        PropertyDescriptorCollection ITmRuntime.GetProperties(BindingFlags bindingFlags, Attribute[] filterAttributes)
        {
            if ((m_propertyInfos == null) || (bindingFlags != m_currentBindingFlags))
            {
                if (bindingFlags.Equals(BindingFlags.Default))
                {
                    bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                }
                m_currentBindingFlags = bindingFlags;
                m_propertyInfos = this.GetType().GetProperties(m_currentBindingFlags);
            }
            PropertyDescriptorCollection propertyCollection = new PropertyDescriptorCollection(null);
            PropertyDescriptor propertyDescriptor;
            foreach (PropertyInfo propertyInfo in m_propertyInfos)
            {
                propertyDescriptor = TypeDescriptor.CreateProperty(this.GetType(), propertyInfo.Name, propertyInfo.PropertyType, null);
                if (propertyDescriptor.Attributes.Contains(filterAttributes))
                {
                    propertyCollection.Add(propertyDescriptor);
                }
            }
            return propertyCollection;
        }
        PropertyDescriptorCollection m_runtimeProperties = null;
        PropertyDescriptorCollection ITmRuntime.GetProperties()
        {
            if (m_runtimeProperties == null)
            {
                m_runtimeProperties = new PropertyDescriptorCollection(null);
                PropertyInfo[] propertyInfos = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Attribute[] filterAttributes = new Attribute[] { new RuntimeBrowsableAttribute(true) };
                foreach (PropertyInfo propertyInfo in propertyInfos)
                {

                    PropertyDescriptor propertyDescriptor = TypeDescriptor.CreateProperty(this.GetType(), propertyInfo.Name, propertyInfo.PropertyType, null);
                    if (propertyDescriptor.Attributes.Contains(filterAttributes))
                    {
                        m_runtimeProperties.Add(propertyDescriptor);
                    }
                }
            }
            return m_runtimeProperties;
        }
        /// <summary>
        /// Fires when the state of the <see cref="TmComponent">TmComponent</see> changes and allows other agents or components to respond to this event.
        /// </summary>
        /// <remarks>
        /// <para>Attach your event handler of type <see cref="TmComponentStateChangeEventHandler">TmComponentStateChangeEventHandler</see> to this event to receive the state change.</para>
        /// </remarks>
        public event TmComponentStateChangeEventHandler StateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mevent_TmComponentStateChange += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mevent_TmComponentStateChange -= value;
            }
        }

        /// <summary>
        /// Provides the transition from the <see cref="TmComponentState.UnAssembled">UnAssembled</see> to the <see cref="TmComponentState.Assembled">Assembled</see> state.
        /// </summary>
        /// <remarks>
        /// <para>Invoke this method after your component has been created. Invoke this method to transition to the <see cref="TmComponentState.Assembled">Assembled</see> component-level state.</para>
        /// </remarks>
        public void Assemble()
        {
            try
            {
                TransitionTo(TmComponentState.Assembling);

                PauseService.Check(this);

                if (!m_childComponentsCreated)
                {
                    CreateChildComponents();
               }

                UserAssemble();

                // Normally it would not make sense to call Pause after a UserXXXX method as
                // this would only show that the method had already taken place, not that
                // the method is running. However, in the case of a Composite that can have
                // an arbitrary  number of child components, a special case is made in which
                // the UserXXXX will call default/specialized implementations which handles all
                // children and make an early call to Pause as the UserXXXX only serves to bootstrap
                // the process with minimal overhead.
                if (DestinationStateValue != tmComponentState_Assembled)
                {
                    PauseService.Check(this);
                }
                TransitionTo(TmComponentState.Assembled);
            }
            catch (Exception e)
            {
                if (HandleException(e)) throw;
            }
        }

        /// <summary>
        /// Provides the transition from the <see cref="TmComponentState.Assembled">Assembled</see> to the <see cref="TmComponentState.Setup">Setup</see> state.
        /// </summary>
        /// <remarks>
        /// <para>Since the component can fail during setup, this invokes <see cref="TmComponentState.Setup">Setup</see> as a separate step from assembling. After <see cref="TmComponentState.Setup">Setup</see>, you can 
        /// transition to a running state.</para>
        /// </remarks>
        public void Setup()
        {
            try
            {
                TransitionTo(TmComponentState.Settingup);

                PauseService.Check(this);

                UserSetup();

                // Normally it would not make sense to call Pause after a UserXXXX method as
                // this would only show that the method had already taken place, not that
                // the method is running. However, in the case of a Composite that can have
                // an arbitrary  number of child components, a special case is made in which
                // the UserXXXX will call default/specialized implementations which handles all
                // children and make an early call to Pause as the UserXXXX only serves to bootstrap
                // the process with minimal overhead.
                if (DestinationStateValue != tmComponentState_Setup)
                {
                    PauseService.Check(this);
                }

                TransitionTo(TmComponentState.Setup);
            }
            catch (Exception e)
            {
                if (HandleException(e)) throw;
            }
        }

        /// <summary>
        /// Provides the transition from the <see cref="TmComponentState.Setup">Setup</see> to the <see cref="TmComponentState.Cleanedup">Cleanedup</see> state.
        /// </summary>
        /// <remarks>
        /// <para>Invoke this method to release all System and Instrumentation resources associated with starting some form of process such as playback. Invoke this to stop some running component.</para>
        /// </remarks>
        public void Cleanup()
        {
            try
            {
                TransitionTo(TmComponentState.Cleaningup);

                PauseService.Check(this);
                UserCleanup();

                // Normally it would not make sense to call Pause after a UserXXXX method as
                // this would only show that the method had already taken place, not that
                // the method is running. However, in the case of a Composite that can have
                // an arbitrary  number of child components, a special case is made in which
                // the UserXXXX will call default/specialized implementations which handles all
                // children and make an early call to Pause as the UserXXXX only serves to bootstrap
                // the process with minimal overhead.
                if (DestinationStateValue != tmComponentState_Cleanedup)
                {
                    PauseService.Check(this);
                }

                this.TransitionTo(TmComponentState.Cleanedup);
            }
            catch (Exception e)
            {
                if (HandleException(e)) throw;
            }
        }

        /// <summary>
        /// Provides the transition from the <see cref="TmComponentState.Cleanedup">Cleanedup</see> to the Unassembled state.
        /// </summary>
        /// <remarks>
        /// <para>Invoke this to clear a component after its running state is clean. <see cref="TmComponent.Clear">Clear</see> and <see cref="TmComponent.Cleanup">Cleanup</see> are mutually exclusive methods on 
        /// <see cref="TmComponentState.Cleanedup">Cleanedup</see> state components.</para>
        /// </remarks>
        /// <example>
        /// <para>Used to return an instance of the component back to <see cref="TmComponentState.UnAssembled">UnAssembled</see> from <see cref="TmComponentState.Assembled">Assembled</see>, 
        /// <see cref="TmComponentState.Error">Error</see>, and <see cref="TmComponentState.Cleanedup">Cleanedup</see>.</para>
        /// </example>
        public void Clear()
        {
            try
            {
                bool toUnassembled = false;
                if (ErroredState != null)
                {
                    if (ErroredState.Value == tmComponentState_UnAssembled ||
                        ErroredState.Value == tmComponentState_Clearing ||
                        ErroredState.Value == tmComponentState_Assembling)
                    {
                        toUnassembled = true;
                    }
                }

                this.TransitionTo(TmComponentState.Clearing);

                PauseService.Check(this);
                InitializeProperties();
                if (toUnassembled)
                {
                    UserClear(toUnassembled);
                    UserDispose();

                    // Normally it would not make sense to call Pause after a UserXXXX method as
                    // this would only show that the method had already taken place, not that
                    // the method is running. However, in the case of a Composite that can have
                    // an arbitrary  number of child components, a special case is made in which
                    // the UserXXXX will call default/specialized implementations which handles all
                    // children and make an early call to Pause as the UserXXXX only serves to bootstrap
                    // the process with minimal overhead.        
                    if (DestinationStateValue != tmComponentState_Cleanedup)
                    {
                        PauseService.Check(this);
                    }

                    TransitionTo(TmComponentState.UnAssembled);
                }
                else
                {
                    UserClear(toUnassembled);
                    InitializeChildComponents();

                    // Normally it would not make sense to call Pause after a UserXXXX method as
                    // this would only show that the method had already taken place, not that
                    // the method is running. However, in the case of a Composite that can have
                    // an arbitrary  number of child components, a special case is made in which
                    // the UserXXXX will call default/specialized implementations which handles all
                    // children and make an early call to Pause as the UserXXXX only serves to bootstrap
                    // the process with minimal overhead.        
                    if (DestinationStateValue != tmComponentState_Cleanedup)
                    {
                        PauseService.Check(this);
                    }

                    TransitionTo(TmComponentState.Assembled);
                }
            }
            catch (Exception e)
            {
                if (HandleException(e)) throw;
            }
        }

        /// <summary>
        /// Returns the requested service from the component's site, falling back to the default service provider.
        /// </summary>
        protected override object GetService(Type service)
        {
            if (Site == null)
            {
                return TmDefaultServiceProvider.GetService(service);
            }

            object siteService = Site.GetService(service);
            if (siteService == null)
            {
                return TmDefaultServiceProvider.GetService(service);
            }
            return siteService;
        }
    }
}
