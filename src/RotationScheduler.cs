using UnityEngine;

/// <summary>
/// Turns the camera holder about the room in quarter turns; a turn asked for while one runs is
/// chained onto it, queued the same way or reversing the other way.
/// </summary>
public class RotationScheduler : CameraMonoBase
{
    private Room room;
    private Transform rotationPoint;
    private CameraRotation rotation;

    public bool IsRotating => rotation != null && rotation.IsRotating;
    public int CurRotation => rotation?.FinishedOrientation ?? 0;

    public override void Setup(SceneSettings sceneSettings, Transform cameraHolder, Transform cameraTransform)
    {
        base.Setup(sceneSettings, cameraHolder, cameraTransform);
        rotationPoint = new GameObject("RotationPoint").transform;
    }

    public void SetRoom(Room room)
    {
        this.room = room;
        room.SetCurRotation(CurRotation);
    }

    public void ScheduleRotation(bool isClockwise)
    {
        rotation = IsRotating
            ? new CameraRotation(isClockwise, rotation)
            : new CameraRotation(isClockwise, CurRotation, rotationPoint, cameraHolder, room, settings);
    }
}
