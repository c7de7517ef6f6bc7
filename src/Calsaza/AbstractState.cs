/*
 * Pairs a serialized State value with a way to reach it. SwitchTo passes the duration on to state
 * variables, which schedule their own delayed tweens, so SwitchTo returns at once. EmptyState does
 * nothing, SimpleState drives one variable, and MultiVariableState drives each listed variable in
 * list order.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

namespace Calsaza
{
    public abstract class AbstractState : IStateDefinition
    {
        [SerializeField]
        private State State;
        /// <summary>
        /// Read-only access to the serialized field; nothing here writes it at runtime.
        /// </summary>
        public State state => State;

        public abstract void SwitchTo(float duration);

    }

    public class EmptyState : AbstractState
    {
        public override void SwitchTo(float duration)
        {

        }
    }

    public class SimpleState : AbstractState
    {
        [SerializeField]
        private IStateVariable stateVariable;

        public override void SwitchTo(float duration)
        {
            stateVariable.AlignToState(duration);
        }
    }

    public class MultiVariableState : AbstractState
    {
        [SerializeField]
        [ListDrawerSettings(OnTitleBarGUI = "OnTitleBar")]
        private List<IStateVariable> stateVariables;

        private void AddStateVariable()
        {
            stateVariables.Add(new SpriteState());
        }

        public override void SwitchTo(float duration)
        {
            foreach (var variable in stateVariables)
            {
                variable.AlignToState(duration);
            }
        }
    }
}
