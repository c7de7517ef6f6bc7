/*
 * A tappable scene object whose state is kept by a Stateful built from inspector lists. Each move,
 * whether from a tap, an observer or a forced state, is reported through onStateChangeEvent to the
 * registered observers and logged as an analytics event with the object name and target state.
 * InitAwake must run before RegisterObserver, since it creates the event; Start calls both init
 * steps itself.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using Firebase.Analytics;

namespace Calsaza
{
    public class StateChangeEvent : UnityEvent<IStateful, State, State> { }

    public class StatefulObject : SerializedMonoBehaviour, ITapable, IInit, IStateful
    {
        public State CurrentState { get { return stateful.currentState; } }

        [HorizontalGroup("StartGroup")]
        public State startState;
        public bool ignoreTap = false;
        /// <summary>
        /// Taps count only when this matches whether the closeup camera is in closeup, so an object
        /// reacts either in closeup or out of it.
        /// </summary>
        public bool isCloseupTapable = false;

        protected StateChangeEvent onStateChangeEvent;
        private bool isInitialised = false;
        private Stateful stateful;

        [HideReferenceObjectPicker, ListDrawerSettings(ListElementLabelName = "StateDescr",
                                OnTitleBarGUI = "AddNullStateButton", CustomAddFunction = "AddStateDefinition")]
        public List<IStateDefinition> stateList = new List<IStateDefinition>();

        [HideReferenceObjectPicker, ListDrawerSettings(ListElementLabelName = "Descr",
                                OnTitleBarGUI = "AddNullTransition", CustomAddFunction = "AddTransition")]
        public List<ITransition> transitionList = new List<ITransition>();       

        private void Start()
        {
            InitAwake();
            InitStart();
        }

        public void InitAwake()
        {
            // isInitialised is set only in InitStart; a second InitAwake before that keeps the event,
            // so the listeners already added stay.
            if (isInitialised || onStateChangeEvent != null)
                return;


            onStateChangeEvent = new StateChangeEvent();
            onStateChangeEvent.AddListener(LogTransition);

            Debug.Log("Init stateful " + gameObject.name, gameObject);
            // The lists are read once here; later edits to stateList or transitionList do not
            // change the state machine.
            stateful = new Stateful(stateList, transitionList, startState);
        }

        private void LogTransition(IStateful stateful, State from, State to)
        {
            FirebaseAnalytics.LogEvent("StatefulTransition", 
                new Parameter("name", name), new Parameter("to_state", to.ToString()));
        }

        public void InitStart()
        {
            if (isInitialised)
                return;


            isInitialised = true;
        }

        public void Transition()
        {
            var curToNext = stateful.Transition();
            // Observers hear of the change only after the state machine has finished it, so
            // CurrentState already holds the new state.
            onStateChangeEvent.Invoke(this, curToNext.Item1, curToNext.Item2);
        }

        public void Transition(State newState)
        {
            var curToNext = stateful.Transition(newState);
            onStateChangeEvent.Invoke(this, curToNext.Item1, curToNext.Item2);
        }

        public void Tap()
        {
            if (ignoreTap) 
                return;

            if (isCloseupTapable != RoomViewManager.Instance.closeupCamera.IsCloseup)
                return;

            Transition();
        }

        public void RegisterObserver(UnityAction<IStateful, State, State> onStateChange)
        {
            onStateChangeEvent.AddListener(onStateChange);
        }

        void OnDestroy()
        {
            if (onStateChangeEvent == null)
                return;
            // Drops every observer so none is called for this object after destruction.
            onStateChangeEvent.RemoveAllListeners();
            onStateChangeEvent = null;
        }
    }
}
