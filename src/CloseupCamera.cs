/*
 * Zooms the scene camera to a closeup view's camera pose and back with parallel DOTween move,
 * rotate and orthographic-size tweens. Closeup saves the starting world pose that Return restores,
 * ReturnTransition shifts that saved pose when the room changes, and ChangeCamera swaps between
 * the view's two cameras for the orientation saved at zoom-in.
 */
using DG.Tweening;
using UnityEngine;

public class CloseupCamera : CameraMonoBase
{
    private Vector3 startPosition;
    private Vector3 startRotation;
    private float startOrthoSize;

    private CloseupView closeupView;
    private bool isOtherCamera;
    private int orientation;

    public bool IsCloseup { get; private set; }
    public bool IsReturning { get; private set; }

    public void Closeup(CloseupView closeupView, int curView)
    {
        this.closeupView = closeupView;
        orientation = curView;
        isOtherCamera = false;
        IsCloseup = true;

        var closeupCamera = closeupView.GetCamera(curView);

        Debug.Log($"Choosing closeup camera curView: {curView}  camera: {closeupCamera.name}");

        var orthoSize = closeupCamera.orthographicSize;
        var targetPos = closeupCamera.transform.position;
        var targetRot = closeupCamera.transform.rotation.eulerAngles;

        Camera camera = this.cameraTransform.GetComponent<Camera>();
        // Detaching from the holder makes the tweens and the saved start pose work in world
        // coordinates; Return's completion reparents it.
        this.cameraTransform.SetParent(null);

        this.startPosition = this.cameraTransform.position;
        this.startRotation = this.cameraTransform.rotation.eulerAngles;
        this.startOrthoSize = camera.orthographicSize;

        var duration = this.settings.closeupZoomTime;
        var s = DOTween.Sequence();
        s.Insert(0, this.cameraTransform.DOMove(targetPos, duration))
            .Insert(0, this.cameraTransform.DORotate(targetRot, duration))
            .Insert(0, camera.DOOrthoSize(orthoSize, duration));
        s.Play();

        closeupView.OnZoomIn();
    }

    public void Return()
    {
        // Ignores calls while a return is running, so the completion work happens once; the flags
        // clear only when the tween finishes.
        if (IsReturning) { return; }
        IsReturning = true;
        Camera camera = this.cameraTransform.GetComponent<Camera>();
        var duration = this.settings.closeupZoomTime;
        var s = DOTween.Sequence();
        s.Insert(0, this.cameraTransform.DOMove(this.startPosition, duration))
            .Insert(0, this.cameraTransform.DORotate(this.startRotation, duration))
            .Insert(0, camera.DOOrthoSize(this.startOrthoSize, duration));
        s.Play();
        s.onComplete += () =>
        {
            cameraTransform.SetParent(cameraHolder);
            closeupView.OnZoomOut();
            IsCloseup = false;
            IsReturning = false;
        };
    }

    public void ReturnTransition(Vector3 transitionDelta, float orthoSize)
    {
        // Holder and saved start position move by the same delta so the camera lands in the same
        // place relative to the moved holder; the given size replaces the saved one.
        this.cameraHolder.position += transitionDelta;
        this.startPosition += transitionDelta;
        this.startOrthoSize = orthoSize;
        Return();
    }

    public void ChangeCamera()
    {
        // Each call flips between the two cameras; only position and rotation are tweened, so the
        // orthographic size stays at the closeup value.
        this.isOtherCamera = !isOtherCamera;
        var camera = closeupView.GetCamera(orientation, isOtherCamera);
        var targetPos = camera.transform.position;
        var targetRot = camera.transform.rotation.eulerAngles;

        var duration = this.settings.closeupZoomTime;
        var s = DOTween.Sequence();
        s.Insert(0, this.cameraTransform.DOMove(targetPos, duration))
            .Insert(0, this.cameraTransform.DORotate(targetRot, duration));
        s.Play();
    }
}
