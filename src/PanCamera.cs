/*
 * Offsets the camera inside its holder from pan input, confined to a cube of half-size panDistance
 * around the starting local position recorded in Setup.
 */
using DG.Tweening;
using UnityEngine;

public class PanCamera : CameraMonoBase
{
    private Vector3 startPosition;
    private Vector3 distLimitMin;
    private Vector3 distLimitMax;
    private Vector3 targetPosition;

    public override void Setup(SceneSettings sceneSettings, Transform cameraHolder, Transform cameraTransform)
    {
        base.Setup(sceneSettings, cameraHolder, cameraTransform);
        startPosition = cameraTransform.localPosition;
        targetPosition = startPosition;
        this.distLimitMin = targetPosition - this.settings.panDistance * Vector3.one;
        this.distLimitMax = targetPosition + this.settings.panDistance * Vector3.one;
    }

    public Tweener MoveToStart()
    {
        targetPosition = startPosition;
        return cameraTransform.DOLocalMove(startPosition, settings.roomTransitionTime);
    }

    public void Pan(Vector3 delta) {
        var change = delta * settings.panSpeedCoeff;

        // Horizontal input moves x and the opposite way along z, vertical input moves y; each axis
        // is clamped, e.g. panDistance 2 keeps x within start plus or minus 2.
        targetPosition = new Vector3(
            Mathf.Clamp(targetPosition.x + change.x, distLimitMin.x, distLimitMax.x),
            Mathf.Clamp(targetPosition.y + change.y, distLimitMin.y, distLimitMax.y),
            Mathf.Clamp(targetPosition.z - change.x, distLimitMin.z, distLimitMax.z)
        );

        // The camera eases toward the target by a frame-scaled fraction each call rather than
        // jumping.
        cameraTransform.localPosition = Vector3.Lerp(cameraTransform.localPosition, targetPosition, Time.deltaTime * settings.panSpeed);
    }
}
