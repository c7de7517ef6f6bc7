using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sets the camera's orthographic size for a room and pinch-zooms it within that room's limits.
/// </summary>
public class ZoomCamera : CameraMonoBase
{
    private Camera camera;
    private Vector2 limits;
    private float curZoom;

    public override void Setup(SceneSettings sceneSettings, Transform cameraHolder, Transform cameraTransform)
    {
        base.Setup(sceneSettings, cameraHolder, cameraTransform);
        camera = cameraTransform.GetComponent<Camera>();
    }

    public void SetZoom(float orthoSize, Vector2 limits, bool instant = false)
    {
        this.limits = limits;
        curZoom = orthoSize;
        if (instant)
            camera.orthographicSize = orthoSize;
        else
            camera.DOOrthoSize(orthoSize, settings.roomTransitionTime);
    }

    public void Zoom(float zoomValue)
    {
        // Shrinks the ratio's distance from 1 by zoomSpeed, as CameraZoom.OnZoom does.
        zoomValue = zoomValue > 1.0f ? (zoomValue - 1.0f) / settings.zoomSpeed + 1.0f : 1.0f - (1.0f - zoomValue) / settings.zoomSpeed;
        curZoom = Mathf.Clamp(curZoom * zoomValue, limits.x, limits.y);
        camera.orthographicSize = curZoom;
    }
}
