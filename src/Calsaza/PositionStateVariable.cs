/*
 * Moves target's local position to the stored position; a negative duration snaps it, and any
 * other value, zero included, starts a tween.
 */
using UnityEngine;
using DG.Tweening;

namespace Calsaza
{
public class PositionStateVariable : AbstractStateVariable
{
    public Transform target;
    public Vector3 position;
        
        [ExecuteInEditMode]
        protected override void Align(float duration)
        {
            if (duration < 0)
            {
                target.localPosition = position;
                return;
            }

            target.DOLocalMove(position, duration);
        }
}
}
