/*
 * A small state machine built from state definitions and transitions. Each state gets one record
 * holding its outgoing transition, its enter and exit transitions and its definition. A move runs
 * the exit actions of the old state, its outgoing transition, then the enter actions of the new
 * state, and finally switches the new state's definition with the transition's duration. Every
 * state that can be reached must have a record with a definition.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Calsaza
{
    
    public class TransRecord
    {
        public ITransition OnTransition;
        public ITransition OnEnter;
        public ITransition OnExit;
        public IStateDefinition StateDef;

        /// <summary>
        /// Missing transitions print as empty states.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            result += string.Format("{0}: {1} -> {2} //", "OnTransition", OnTransition?.FromState, OnTransition?.ToState);
            result += string.Format("{0}: {1} -> {2} //", "OnEnter", OnEnter?.FromState, OnEnter?.ToState);
            result += string.Format("{0}: {1} -> {2}" , "OnExit", OnExit?.FromState, OnExit?.ToState);

            return result;
        }
    }

    public class Stateful
    {
        public State currentState { get; private set; }
        private Dictionary<State, TransRecord> transDict;

        public Stateful(List<IStateDefinition> stateList, List<ITransition> transitionList, State startState)
        {
            transDict = new Dictionary<State, TransRecord>();
            currentState = startState;
            BuildTransitionDict(transitionList, stateList);
        }

        private void BuildTransitionDict(List<ITransition> list, List<IStateDefinition> states)
        {
            foreach (var transition in list)
            {
                // Any on one side turns a transition into an enter action for its ToState or an
                // exit action for its FromState; Any on both sides is logged and dropped.
                if (transition.FromState == State.Any && transition.ToState == State.Any)
                {
                    Debug.LogError("Error: Any -> Any not allowed!");
                }
                else if (transition.FromState == State.Any)
                {
                    TransRecord tr = GetOrCreateTransRecord(transition.ToState);
                    tr.OnEnter = transition;
                }
                else if (transition.ToState == State.Any)
                {
                    TransRecord tr = GetOrCreateTransRecord(transition.FromState);
                    tr.OnExit = transition;
                }
                else
                {
                    // One outgoing transition per from state: a later one in the list replaces an
                    // earlier one.
                    TransRecord tr = GetOrCreateTransRecord(transition.FromState);
                    tr.OnTransition = transition;
                }
            }

            foreach (var stateDef in states)
            {
                TransRecord tr = GetOrCreateTransRecord(stateDef.state);
                tr.StateDef = stateDef;
            }
        }

        private TransRecord GetOrCreateTransRecord(State state)
        {
            if (!transDict.ContainsKey(state))
                transDict[state] = new TransRecord();
            return transDict[state];
        }

        public System.Tuple<State, State> Transition(State toState)
        {
            TransRecord currentRecord = transDict[currentState];
            State from = currentState;
            State to = toState;
            // The duration comes from the current state's outgoing transition, or, if it has none,
            // from its enter transition.
            float transitionDur = currentRecord.OnTransition?.Duration ?? currentRecord.OnEnter.Duration;

            currentRecord.OnExit?.DoTransition();
            // The outgoing transition runs even when toState is not its ToState, as when an
            // observer resets the object.
            currentRecord.OnTransition?.DoTransition();

            currentState = to;
            TransRecord nextRecord = transDict[currentState];
            nextRecord.OnEnter?.DoTransition();
            nextRecord.StateDef.SwitchTo(transitionDur);
            return new System.Tuple<State, State>(from, to);
        }

        public System.Tuple<State, State> Transition()
        {
            Debug.Log($"Transition from {currentState}");
            TransRecord currentRecord = transDict[currentState];
            State from = currentState;
            // Follows the outgoing transition, so the current state must have one.
            State to = currentRecord.OnTransition.ToState;
            float transitionDur = currentRecord.OnTransition.Duration;

            currentRecord.OnExit?.DoTransition();
            
            currentRecord.OnTransition.DoTransition();

            currentState = to;
            TransRecord nextRecord = transDict[currentState];
            nextRecord.OnEnter?.DoTransition();
            nextRecord.StateDef.SwitchTo(transitionDur);
            return new System.Tuple<State, State>(from, to);
        }
    }
}
