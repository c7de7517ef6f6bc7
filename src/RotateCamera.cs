/*
 * Rotates or shakes the camera about a pivot object created in Setup. Each move parents the camera
 * to the pivot at the given center and sets IsRotating; FinishRotation restores the original
 * parent and clears the flag, and none of the tweens here call it themselves.
 */
using DG.Tweening;
using UnityEngine;

public class RotateCamera : CameraMonoBase
{
    public bool IsRotating {get; private set;}
    public RotationScheduler rotationScheduler;
    private Transform rotationPoint;
    private Transform cameraParent;
    private Sequence sequence;

    public override void Setup(SceneSettings sceneSettings, Transform cameraHolder, Transform cameraTransform)
    {
        base.Setup(sceneSettings, cameraHolder, cameraTransform);
        rotationPoint = new GameObject("RotationPoint").transform;
        cameraParent = cameraTransform.parent;
    }

    public void FinishRotation()
    {
        cameraTransform.parent = cameraParent;
        IsRotating = false;
    }

    private void PrepareRotation(Vector3 rotationCenter)
    {
        IsRotating = true;
        rotationPoint.position = rotationCenter;
        cameraTransform.parent = rotationPoint;
    }

    public void MakeBounce(bool isClockwise, Vector3 rotationCenter)
    {
            PrepareRotation(rotationCenter);

            this.sequence = null;
            sequence = DOTween.Sequence();
            var shakeDir = isClockwise ? new Vector3(0, settings.shakeAmplitude) : new Vector3(0, -settings.shakeAmplitude);
            // Punch about the y axis with 3 vibrations, giving a short shake toward the swipe
            // direction instead of a turn.
            sequence.Append(rotationPoint.DOPunchRotation(shakeDir, settings.cameraShakeTime, 3));
            sequence.Play();
    }

    public void ProlongRotation(bool isClockwise, Vector3 rotationCenter)
    {
            sequence.Pause();
            var elapsed = sequence.Elapsed();
            // Remaining fraction of a normal turn: with a 1 second rotation time and 0.25 seconds
            // elapsed, 0.75 remains, so the pivot turns a further 67.5 degrees over 0.75 seconds.
            var leftPercent = 1 - elapsed / settings.cameraRotationTime;
            var axis = Vector3.up * (isClockwise ? 90f : -90f);
            sequence = DOTween.Sequence();
            sequence.Append(rotationPoint.DORotate(rotationPoint.rotation.eulerAngles + leftPercent * axis, leftPercent * settings.cameraRotationTime).SetEase(Ease.OutSine));
            sequence.Play();
    }

    public void MakeRotation(bool isClockwise, Vector3 rotationCenter)
    {
        Debug.Log($"Make rotation");
        PrepareRotation(rotationCenter);

        var axis = Vector3.up * (isClockwise ? 90f : -90f);
        sequence = DOTween.Sequence();
        sequence.Append(rotationPoint.DORotate(rotationPoint.rotation.eulerAngles + axis, settings.cameraRotationTime));
        sequence.Play();
    }

    public void CancelRotation()
    {
        sequence.Pause();
        // Plays the same sequence in reverse from where it paused, back to the starting rotation.
        sequence.isBackwards = true;
        sequence.Play();
    }

}
