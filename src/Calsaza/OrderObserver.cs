/*
 * Watches stateful objects that must each be put into desiredState in a set order. Every change is
 * checked against the next expected object: a correct step advances the index, a change of the
 * object just before it undoes a step, and anything else counts as wrong and, after waitToReset
 * seconds, puts all objects back into resetState. When the last object is reached, each target
 * takes a step and onCompleteActions runs. InitStart must run after the observed objects'
 * InitAwake, since registering needs their event.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;

namespace Calsaza
{
    public class OrderObserver : SerializedMonoBehaviour, IInit
    {
        public enum OrderState { Partial = 0, Wrong = 1, Complete = 2 }

        public State desiredState;
        public State resetState;
        [LabelText("OLD target")]
        public IStateful target;
        public ITransition onResetActions;
        public ITransition onCompleteActions;
        public IStateful[] desiredStatefulOrder = new IStateful[0];
        public IStateful[] targets = new IStateful[0];

        private bool isInitialised = false;
        /// <summary>
        /// Position in desiredStatefulOrder of the next object expected; equal to its length once
        /// the sequence is complete.
        /// </summary>
        private int nextOrderIndex = 0;
        public float waitToReset = 0f;
        private int counter = 0;
        private bool isResetting = false;

        /// <summary>
        /// Nothing to initialise in awake
        /// </summary>
        public void InitAwake()
        {
        }

        public void InitStart()
        {
            if (isInitialised)
                return;

            nextOrderIndex = 0;
            RegisterStateObservers();
            isInitialised = true;
        }

        private void RegisterStateObservers()
        {
            foreach (var obj in desiredStatefulOrder)
                obj.RegisterObserver(OnStateChange);
        }

        private void OnStateChange(IStateful source, State fromState, State toState)
        {
            // Once the sequence is complete, further changes are ignored, so the completion
            // actions fire only once; the reset's own changes are not moves.
            if (nextOrderIndex == desiredStatefulOrder.Length || isResetting)
                return;

            Debug.Log("Detected State change", gameObject);
            

            OrderState order = DetermineOrder(source);
            if (order == OrderState.Complete)
            {
                foreach (var obj in targets)
                    obj.Transition();
                onCompleteActions?.DoTransition();
            }
            else if (order == OrderState.Wrong)
            {
                // Something went wrong, need to start over
                StartCoroutine(SetDefaultState());
            }
            else
            {
                Debug.Log("OrderObserver:: Partial order");
            }
        }

        private IEnumerator SetDefaultState()
        {
            // The index was already zeroed when the wrong move was found; the objects stay as they
            // are for waitToReset seconds before being reset.
            yield return new WaitForSeconds(waitToReset);
            // The reset transitions fire OnStateChange for each object. isResetting makes those
            // callbacks ignored, so they count as no move.
            isResetting = true;
            foreach(var obj in desiredStatefulOrder)
                obj.Transition(resetState);
            isResetting = false;
            onResetActions?.DoTransition();
        }

        private bool isResetState()
        {
            // Counts as the reset state only before any correct step, and only when every ordered
            // object is in resetState.
            if (nextOrderIndex != 0)
                return false;
            for (int i = 0; i < desiredStatefulOrder.Length; ++i)
                if (desiredStatefulOrder[i].CurrentState != resetState)
                    return false;
            
            return true;
        }

        private int DesiredCount()
        {
            int cnt = 0;
            foreach (var obj in desiredStatefulOrder)
                if (obj.CurrentState == desiredState)
                    cnt++;
            return cnt;
        }

        private OrderState DetermineOrder(IStateful lastClicked)
        {
            // From the 102nd check on, Debug.Break pauses the editor on each call.
            if (counter++ > 100)
                Debug.Break();

            if (isResetState())
            {
                Debug.Log("OrderObserver: In Reset State");
                return OrderState.Partial;
            }
            // Needs at least two correct steps: with index 2 in order [A, B, C], a change of B
            // drops the index to 1 so B must be set again; a change of A at index 1 does not match
            // here and falls to Wrong.
            if (nextOrderIndex > 1 && desiredStatefulOrder[nextOrderIndex - 1] == lastClicked)
            {                 
                nextOrderIndex--;
                Debug.Log("OrderObserver: clicked last");
                return OrderState.Partial;
            }
            // The expected object counts only if the change put it into desiredState; e.g. with
            // [A, B, C] at index 2, C reaching desiredState makes the index 3 and returns
            // Complete.
            if (desiredStatefulOrder[nextOrderIndex] == lastClicked && lastClicked.CurrentState == desiredState)
            {
                Debug.Log("OrderObserver: Partial or Complete");
                nextOrderIndex++;
                return nextOrderIndex == desiredStatefulOrder.Length ? OrderState.Complete : OrderState.Partial;
            }
            else
            {
                Debug.Log("OrderObserver: Wrong state (cur)");
                nextOrderIndex = 0;
                return OrderState.Wrong;
            }
        }
    }
}
