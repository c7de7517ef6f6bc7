/*
 * Base for timed transition actions: timing holds start and end as fractions of maxDuration, and
 * Limits shows them in seconds, e.g. timing (0.2, 0.6) with 5 gives 1.00/3.00.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Calsaza
{
    public abstract class AbstractAction : ITransitionAction
    {
        [MinMaxSlider(0, 1), SuffixLabel("$Limits")]
        public Vector2 timing = Vector2.up;
        [HideInInspector]
        public float maxDuration = 5f;

        public string Limits { get { return string.Format("{0:0.00}/{1:0.00}", timing.x * maxDuration, timing.y * maxDuration); } }
        public void SetMaxDuration(float duration)
        {
            maxDuration = duration;
        }

        public abstract void DoAction(float duration);
    }
}
