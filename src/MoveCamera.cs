/*
 * Slides the camera holder by a vector over the room transition time while the pan offset tweens
 * back to start in parallel; IsMoving clears on completion.
 */
using DG.Tweening;
using UnityEngine;

public class MoveCamera : CameraMonoBase
{
    public bool IsMoving { get; private set; }
    public PanCamera panCamera;
    public void Move(Vector3 moveVector)
    {
        IsMoving = true;
        var s = DOTween.Sequence();
        s.Append(cameraHolder.DOMove(cameraHolder.position + moveVector, settings.roomTransitionTime));
        s.Insert(0, panCamera.MoveToStart());
        s.onComplete += () => {
            IsMoving = false;
        };
    }
}
