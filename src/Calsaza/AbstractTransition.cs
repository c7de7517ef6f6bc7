/*
 * Base for a transition between two states that has a duration and runs its own actions.
 */
using DG.Tweening;
using UnityEngine;

namespace Calsaza
{
    public abstract class AbstractTransition : ITransition
    {
        public abstract State FromState { get; }
        public abstract State ToState { get; }
        public abstract float Duration { get; }
        public abstract void DoTransition();
    }
}
