/*
 * Shared tuning asset read by rooms, the navigator and the view manager: pan, rotation and zoom
 * speeds and times, room and wall move times, and wall heights.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "SceneSettings", menuName = "Calsaza/SceneSettings")]
public class SceneSettings : ScriptableObject
{
    public GameObject pickUpDisplayPrefab;
    public GameObject fingersPrefab;

    [Title("Camera Pan")]
    public float panSpeed;
    public float panSpeedCoeff;
    public float panDistance;

    [Title("Camera Rotate")]
    public float shakeAmplitude;
    public float cameraShakeTime;
    public float cameraRotationTime;
    public float cameraRotationTimeFast;

    [Range(0.1f, 2f)]
    public float swipeLength;

    [Title("Camera Zoom")]
    public float zoomSpeed;
    /// <summary>
    /// Used when a room has no custom zoom.
    /// </summary>
    public float defaultOrthoSize;
    public Vector2 defaultZoomLimits;
    public float closeupZoomTime;

    [Title("Room")]
    public float roomTransitionTime;

    public float wallMoveTime;
    /// <summary>
    /// Local Y of a raised, hidden wall; wallDownY is its lowered, visible height.
    /// </summary>
    public float wallUpY;
    public float wallDownY;

    [Title("Camera Position")]
    public Vector3 cameraRotation = new Vector3(25.2f,45f,0f);
    public Vector3 cameraHolderPosition = new Vector3(-5f, 5f, 5f);
}
