/*
 * Transition that tweens a single local axis of its target to position over duration.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class PositionAxisState : TargetedState<Transform>
{
    [EnumToggleButtons] public AxisMove axis;
    public float position;

    public float duration;

    /// <summary>
    /// True when every bit of b is also set in a.
    /// </summary>
    private bool HasFlag(AxisMove a, AxisMove b)
    {
        return (a & b) == b;
    }

    /// <summary>
    /// Only the first set axis, checked in X, Y, Z order, moves; for example, X|Z moves only X.
    /// </summary>
    public override void Transition()
    {
        if (HasFlag(axis, AxisMove.X))
        {
            target.DOLocalMoveX(position, duration);
            return;
        }

        if (HasFlag(axis, AxisMove.Y))
        {
            target.DOLocalMoveY(position, duration);
            return;
        }

        if (HasFlag(axis, AxisMove.Z))
        {
            target.DOLocalMoveZ(position, duration);
            return;
        }
    }
}
