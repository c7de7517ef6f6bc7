/*
 * Runs a list of actions on a state change, each started and given a span by its timing fraction
 * of Duration.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Calsaza
{
    public class SimpleTransition : AbstractDirectionTransition
    {
        [SerializeField]
        List<ITransitionAction> actions = new List<ITransitionAction>();

        public override State FromState {
            get { return From; }
        }

        public override State ToState {
            get { return To; }
        }

        [Button("Update"), HorizontalGroup()]
        protected void UpdateDuration()
        {
            // Inspector button that copies Duration into every action so their timing labels show
            // seconds.
            foreach (var a in actions)
                a.SetMaxDuration(Duration);
        }

        public override float Duration { get { return duration; } }

        public override void DoTransition()
        {
            Debug.Log(string.Format("Transitioning: {0} -> {1}", From, To));
            foreach (var a in actions)
            {
                AbstractAction action = a as AbstractAction;

                // Fractions to seconds: Duration 2 and timing (0.25, 1) mean a 0.5 s delay through
                // a DOTween sequence, then 1.5 s for the action; a zero start runs it at once with
                // the end time as span.
                Vector2 timing = action.timing * Duration;

                if (Mathf.Approximately(timing.x, 0))
                {
                    a.DoAction(timing.y);
                }
                else
                {
                    var seq = DOTween.Sequence();
                    seq.SetDelay(timing.x);
                    seq.onComplete = () => a.DoAction(timing.y - timing.x);
                    seq.Play();
                }
            }
        }
    }
}
