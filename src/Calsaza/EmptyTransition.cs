/*
 * Transitions whose from state, to state and duration are set in the inspector; EmptyTransition
 * runs no actions, so it only supplies the link and the duration that Stateful passes to the next
 * state's definition.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Calsaza
{
    public abstract class AbstractDirectionTransition : AbstractTransition
    {
        [SerializeField]
        protected State From;
        [SerializeField]
        protected State To;
        [SerializeField, HorizontalGroup()]
        protected float duration;
    }

    public class EmptyTransition : AbstractDirectionTransition
    {
        public override State FromState {
            get { return From; }
        }

        public override State ToState {
            get { return To; }
        }

        public override float Duration {
            get { return duration; }
        }

        public override void DoTransition()
        {
        }
    }
}
