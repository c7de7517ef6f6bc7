/*
 * Drives a swipe-triggered quarter turn of the camera about a pivot placed at the room, tracking
 * orientation as 0 to 3 and telling the room which orientation it heads to. The first constructor
 * starts a fresh turn; the second replaces a running one, queuing another fast turn when the
 * direction matches and rolling back to a multiple of 90 degrees when reversed. OnComplete chains
 * queued turns one at a time and, after the last, detaches the camera from the pivot.
 */
using DG.Tweening;
using UnityEngine;

public interface ICameraMove
{
    Vector3 From { get; }
    Vector3 To { get; }
    bool IsRotating { get; }
    int Orientation { get; }
    int TargetOrientation { get; }
    int FinishedOrientation { get; }
    float Stop();
}

public class CameraRotation : ICameraMove
{
    private bool isCancelRotation;
    private Sequence sequence;
    private float duration;
    private int orientation;

    public CameraRotation(bool isClockwise, int startOrientation, Transform rotationPoint, Transform cameraTransform, Room room, SceneSettings sceneSettings) {
        this.RotationPoint = rotationPoint;
        this.CameraTransform = cameraTransform;
        this.orientation = startOrientation;
        this.Room = room;
        Settings = sceneSettings;
        // IsClockwise and the starting orientation must be set before TargetOrientation is read
        // below, since it derives from both.
        IsClockwise = isClockwise;

        FinishedOrientation = this.TargetOrientation;

        Room.SetCurRotation(this.TargetOrientation);

        PrepareRotation();
        SetRotation();
        MakeRotation();
    }

    public CameraRotation(bool isClockwise, CameraRotation oldRotation) {
        var finished = oldRotation.Stop();

        this.RotationPoint = oldRotation.RotationPoint;
        this.CameraTransform = oldRotation.CameraTransform;
        this.Room = oldRotation.Room;
        this.Settings = oldRotation.Settings;
        IsClockwise = isClockwise;

        this.orientation = oldRotation.orientation;

        if (oldRotation.IsClockwise == isClockwise) {
            // Same direction: one more turn is queued and the rest of the current one runs at fast
            // speed, e.g. 40% done with a fast time of 0.2 gives 0.12 seconds toward the old end
            // angle.
            this.queuedRotation = oldRotation.queuedRotation + 1;
            FinishedOrientation = this.TargetOrientation;

            From = this.RotationPoint.rotation.eulerAngles;
            this.To = oldRotation.To;
            this.duration = Settings.cameraRotationTimeFast * (1 - finished);
            MakeRotation();
        } else {
            this.queuedRotation = 0;
            FinishedOrientation = Orientation;
            isCancelRotation = true;
            float angle;
            if (isClockwise) {
                // Reversed: heads back to the 90-degree step the old turn left; at 130 degrees a
                // clockwise undo rounds up to 180 and a counterclockwise one rounds down to 90,
                // taking normal time scaled by how far the old turn had got.
                angle = Mathf.Ceil(this.RotationPoint.rotation.eulerAngles.y / 90) * 90;
            } else {
                angle = Mathf.Floor(this.RotationPoint.rotation.eulerAngles.y / 90) * 90;
            }

            From = this.RotationPoint.rotation.eulerAngles;
            To = angle * Vector3.up;
            Debug.Log($"To: {To}");
            this.duration = Settings.cameraRotationTime * finished;
            MakeRotation();

            this.Room.SetCurRotation(Orientation);
        }
    }

    public Transform RotationPoint { get; set; }
    public Transform CameraTransform { get; set; }
    public Room Room { get; set; }
    public int queuedRotation { get; private set; }
    public SceneSettings Settings { get; set; }
    public bool IsClockwise { get; set; }
    public bool IsRotating { get; private set; }
    public Vector3 From { get; private set; }
    public Vector3 To { get; private set; }
    public int FinishedOrientation { get; private set; }

    public int Orientation
    {
        get => this.orientation % 4;
        set => orientation = value;
    }

    public int TargetOrientation
    {
        // Adding 3 instead of subtracting 1 keeps the result non-negative; orientation 0 turning
        // counterclockwise targets 3.
        get => ((IsClockwise ? orientation + 1 : orientation + 3) % 4);
    }

    public float Stop() {
        // Fraction from 0 to 1 of the tween done, read before Kill ends it.
        var elapsed = sequence.ElapsedPercentage();
        sequence.Kill();
        return elapsed;
    }

    private void PrepareRotation()
    {
        RotationPoint.position = Room.Position;
        CameraTransform.parent = RotationPoint;
    }

    private void SetRotation(bool fastRotation = false)
    {
        var axis = Vector3.up * (IsClockwise ? 90f : -90f);
        From = RotationPoint.rotation.eulerAngles;
        To = From + axis;

        duration = fastRotation ? Settings.cameraRotationTimeFast : Settings.cameraRotationTime;
    }

    private void MakeRotation(Ease ease = Ease.Linear)
    {
        sequence = DOTween.Sequence();
        sequence.Append(
            RotationPoint.DORotate(To, duration).SetEase(ease)
        );
        sequence.onComplete += this.OnComplete;
        sequence.Play();

        IsRotating = true;
    }

    private void OnComplete() {
        if (queuedRotation > 0) {
            isCancelRotation = false;
            queuedRotation -= 1;
            Debug.Log("Completed rotation, qLeft: " + queuedRotation);
            // Orientation advances first, so TargetOrientation then names the turn about to start:
            // from 1 clockwise, orientation becomes 2 and the room is told 3.
            this.orientation = TargetOrientation;
            Room.SetCurRotation(TargetOrientation);
            SetRotation(true);
            MakeRotation(Ease.Linear);
        } else {
            Debug.Log($"Finished rotation isCanceled: {isCancelRotation}");
            IsRotating = false;
            CameraTransform.parent = null;

            if (isCancelRotation) {
                FinishedOrientation = Orientation;
            } else {
                FinishedOrientation = TargetOrientation;
            }
        }
    }
}
