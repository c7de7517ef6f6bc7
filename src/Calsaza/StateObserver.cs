/*
 * Fires each target's default transition once every observed object is in the state set for it.
 * Any change of an observed object schedules a single check for the next frame, so several changes
 * in one frame lead to one check against their combined result.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;

namespace Calsaza
{
    public class StateObserver : SerializedMonoBehaviour, IInit
    {
        public bool checkOnTransition = true;

        public ObjectState[] statefulObjArr;
        public IStateful[] targets = new IStateful[0];

        private bool isInitialised = false;
        private bool scheduleCheck = false;

        public void InitAwake()
        {
        }

        public void InitStart()
        {
            if (isInitialised)
                return;

            isInitialised = true;
            RegisterStateObservers();
        }

        private void RegisterStateObservers()
        {
            foreach (var obj in statefulObjArr)
                obj.obj.RegisterObserver(OnStateChange);
        }

        /// <summary>
        /// A check that could not start, or was stopped when the object went inactive, no longer
        /// blocks the next one.
        /// </summary>
        private void OnEnable()
        {
            scheduleCheck = false;
        }

        private void OnStateChange(IStateful source, State fromState, State toState)
        {
            // scheduleCheck stays true until the pending check runs, so further changes in the
            // same frame start no second coroutine.
            if (!scheduleCheck)
            {
                StartCoroutine(Check());
                scheduleCheck = true;
            }
        }
    
        IEnumerator Check()
        {
            // Waiting one frame lets other changes made in the same frame land before the states
            // are compared.
            yield return null;

            scheduleCheck = false;

            // With checkOnTransition off the check does nothing.
            if (checkOnTransition && HasDesiredState())
            {
                Transition();
            }
        }

        private void Transition()
        {
            foreach(var obj in targets)
                obj.Transition();
        }

        private bool HasDesiredState()
        {
            // Stops at the first mismatch; an empty array passes.
            foreach (var stateObj in statefulObjArr)
            {
                Debug.Log($"Observing {stateObj.obj} in state {stateObj.obj.CurrentState} desired state {stateObj.stateName}");
                if (stateObj.obj.CurrentState != stateObj.stateName)
                {
                    Debug.Log($"Wrong state - {stateObj.obj.CurrentState}");
                    return false;
                }
            }
            return true;
        }
    }
}
