/*
 * Chooses between two target states, durations and action lists by whether the inventory's current
 * item equals the configured item. DoTransition fixes the branch first, consumes the current item
 * when it matched, then runs every action in the chosen list with the chosen duration.
 */
namespace Calsaza
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ItemConditionalTransition : AbstractTransition
    {
        [SerializeField] private State From;
        [SerializeField] private State ToIfTrue;
        [SerializeField] private State ToIfFalse;
        [SerializeField] private float durationIfTrue;
        [SerializeField] private float durationIfFalse;
        [SerializeField] private InventoryItem item;
        [SerializeField] private List<ITransitionAction> actionsTrue = new List<ITransitionAction>();
        [SerializeField] private List<ITransitionAction> actionsFalse = new List<ITransitionAction>();

        public override State FromState => this.From;

        public override State ToState => this.EvalCondition ? this.ToIfTrue : this.ToIfFalse;

        public override float Duration => this.EvalCondition ? this.durationIfTrue : this.durationIfFalse;

        /// <summary>
        /// Read live on each access, so ToState and Duration follow the inventory at the moment
        /// they are queried, not when the transition began.
        /// </summary>
        private bool EvalCondition => Inventory.Instance.CurrentItem == this.item;

        public override void DoTransition()
        {
            Debug.Log($"Transitioning: {this.From} -> {this.ToState}, condition: {this.EvalCondition}  ");
            var actions = this.EvalCondition ? this.actionsTrue : this.actionsFalse;
            var duration = this.Duration;
            // Using the item must come after the list and duration are chosen, because the
            // condition is likely to read false once the current item is consumed.
            if (this.EvalCondition)
            {
                Inventory.Instance.UseCurrentItem(true);
            }

            foreach (var action in actions)
            {
                // Each action receives the same duration value, taken from the branch selected
                // above.
                action.DoAction(duration);
            }
        }
    }
}
