/*
 * Converts the 0..1 timing window into seconds for a given duration, then calls the subclass's
 * Align either at once or after a tweened delay.
 */
using UnityEngine;

namespace Calsaza
{
    public abstract class AbstractStateVariable : IStateVariable
    {
        [Sirenix.OdinInspector.MinMaxSliderAttribute(0,1.0f, false)]
        public Vector2 timing = Vector2.up;
        [ExecuteInEditMode]
        public void AlignToState(float duration)
        {
            var tBounds = timing * duration;
            // With the default (0, 1) this branch aligns at once over the full duration.
            if (Mathf.Approximately(tBounds.x, 0))
            {
                Align(tBounds.y);
                return;
            }

            // Example: timing (0.25, 0.75) with duration 2 gives a 0.5 s delay, then Align over 1
            // s.
            var seq = DG.Tweening.DOTween.Sequence();
            seq.SetDelay(tBounds.x);
            seq.onComplete = () =>
            {
                Align(tBounds.y - tBounds.x);
            };
            seq.Play();
        }

        protected abstract void Align(float duration);
    }
}
