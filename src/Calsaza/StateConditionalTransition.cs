/*
 * Picks between two target states, durations and action lists by comparing another stateful
 * object's current state with a configured state. Odin Inspector groups both durations under a
 * foldout whose title is built from their values. Its Update button pushes each duration into the
 * matching actions as their maximum.
 */
namespace Calsaza
{
    using System.Collections.Generic;
    using Sirenix.OdinInspector;
    using UnityEngine;

    public class StateConditionalTransition : AbstractTransition
    {
        [SerializeField] private State From;
        [SerializeField] private State ToIfTrue;
        [SerializeField] private State ToIfFalse;
        [SerializeField] [FoldoutGroup("$DurationTitle", 0)]
        private float durationIfTrue;

        [SerializeField] [FoldoutGroup("$DurationTitle", 0)]
        private float durationIfFalse;

        [SerializeField] private IStateful target;
        [SerializeField] private State targetState;
        [SerializeField] private List<ITransitionAction> actionsTrue = new List<ITransitionAction>();
        [SerializeField] private List<ITransitionAction> actionsFalse = new List<ITransitionAction>();

        public override State FromState => this.From;

        public override State ToState => this.EvalCondition ? this.ToIfTrue : this.ToIfFalse;

        public override float Duration => this.EvalCondition ? this.durationIfTrue : this.durationIfFalse;

        /// <summary>
        /// Evaluated anew on each access, so ToState and Duration reflect target's state at the
        /// time they are read.
        /// </summary>
        private bool EvalCondition => this.target.CurrentState == this.targetState;

        /// <summary>
        /// Foldout title text; for example durations 2 and 0.5 give "Duration: Ⓣ→2.0, Ⓕ→0.5".
        /// </summary>
        private string DurationTitle => $"Duration: Ⓣ→{this.durationIfTrue:0.0}, Ⓕ→{this.durationIfFalse:0.0}";

        [FoldoutGroup("$DurationTitle", 0)]
        [Button("Update")]
        protected void UpdateDuration()
        {
            foreach (var action in this.actionsTrue)
            {
                action.SetMaxDuration(this.durationIfTrue);
            }

            foreach (var action in this.actionsFalse)
            {
                action.SetMaxDuration(this.durationIfFalse);
            }
        }

        public override void DoTransition()
        {
            Debug.Log($"Transitioning: {this.From} -> {this.ToState}, condition: {this.EvalCondition}");
            // The condition is read once for the action list and its duration, so an action that
            // changes target's state does not give the later actions the other branch's duration.
            var actions = this.EvalCondition ? this.actionsTrue : this.actionsFalse;
            var duration = this.Duration;
            foreach (var action in actions)
            {
                action.DoAction(duration);
            }
        }
    }
}
