/*
 * Routes player input for room travel, rotation, pan, zoom and close-up to the camera components,
 * first checking that no camera move, scheduled rotation or close-up state forbids it. Start sets
 * up the camera components on this object and the start room. It then runs IInit on every room at
 * the active scene's root in two passes: all InitAwake calls, then all InitStart calls. curRoom is
 * the room whose settings, rotation schedule and zoom are current.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoomViewManager : MonoBehaviour
{
    public SceneSettings sceneSettings;
    public LightSettings lightSettings;

    public MoveCamera moveCamera;
    public PanCamera panCamera;
    public ZoomCamera zoomCamera;
    public CloseupCamera closeupCamera;
    public RotationScheduler rotationScheduler;

    public Room startRoom;
    private Room curRoom;


    public Transform cameraHolder;
    public Transform cameraTransform;

    public static RoomViewManager Instance;

    private void Awake()
    {
        // Assigned in Awake, before any Start in the same scene load.
        Instance = this;
    }

    private void Start()
    {
        InitView();
        InitRoomObjects();
    }

    private void InitView()
    {
        curRoom = startRoom;

        // Every CameraMonoBase on this object gets the same settings and transforms.
        foreach (var cameraMono in GetComponents<CameraMonoBase>())
        {
            cameraMono.Setup(sceneSettings, cameraHolder, cameraTransform);
        }

        curRoom.Setup(sceneSettings, lightSettings.defaultOnColor, lightSettings.defaultOffColor);
        curRoom.SetColor();
        rotationScheduler.SetRoom(curRoom);
        // The first zoom is instant; later room changes animate.
        SetZoom(curRoom, true);
    }

    private List<Room> GetAllRooms()
    {
        // Only root objects of the active scene are checked, so a Room nested under another object
        // or in an additively loaded scene is missed.
        var sceneRoot = SceneManager.GetActiveScene().GetRootGameObjects();
        var rooms = new List<Room>();
        foreach (var root in sceneRoot)
        {
            var room = root.GetComponent<Room>();
            if (room != null)
            {
                rooms.Add(room);
            }
        }

        return rooms;
    }

    private void InitRoomObjects()
    {
        var rooms = GetAllRooms();
        Debug.Log("All rooms: " + rooms.Count);

        foreach (var room in rooms)
        {
            var initComponents = room.GetComponents<IInit>();
            InitComponentArray(initComponents);
            var allInitComponents = room.transform.GetComponentsInChildren<IInit>(true).Except(initComponents).ToArray();
            InitComponentArray(allInitComponents);
        }


        foreach (var room in rooms)
        {
            var initComponents = room.GetComponents<IInit>();
            StartComponentArray(initComponents);
            var allInitComponents = room.transform.GetComponentsInChildren<IInit>(true).Except(initComponents).ToArray();
            StartComponentArray(allInitComponents);
        }
    }

    private static void InitComponentArray(IInit[] initComponents)
    {
        foreach (var initComponent in initComponents)
        {
            initComponent.InitAwake();
        }
    }

    private static void StartComponentArray(IInit[] initComponents)
    {
        foreach (var initComponent in initComponents)
        {
            initComponent.InitStart();
        }
    }

    #region Transition

    bool isTransitionEnabled()
    {
        return !moveCamera.IsMoving && !rotationScheduler.IsRotating;
    }

    public void Transition(Room toRoom)
    {
        if (!isTransitionEnabled())
            return;
        
        var fromRoom = curRoom;
        curRoom = toRoom;
        fromRoom.DisableRoom();
        // Setup runs before EnableRoom because EnableRoom sets the ambient color from the defaults
        // Setup supplies.
        curRoom.Setup(sceneSettings, lightSettings.defaultOnColor, lightSettings.defaultOffColor);
        toRoom.EnableRoom();

        rotationScheduler.SetRoom(toRoom);

        // delta is the world offset between the rooms; the camera moves by it rather than to a
        // fixed point.
        Vector3 delta = toRoom.Position - fromRoom.Position;
        SetZoom(toRoom);
        // In close-up the return transition handles the room change and returns early, so move
        // and the analytics event are skipped; it returns to the size SetZoom chose.
        if (closeupCamera.IsCloseup)
        {
            closeupCamera.ReturnTransition(delta, toRoom.useCustomZoom ? toRoom.orthoSize : sceneSettings.defaultOrthoSize);
            return;
        }
        moveCamera.Move(delta);
        
        Firebase.Analytics.FirebaseAnalytics.LogEvent("RoomTransition", "to_room", toRoom.name);
    }

    private void SetZoom(Room toRoom, bool instant=false)
    {
        // Rooms without a custom zoom use the scene's default size and limits.
        if (toRoom.useCustomZoom)
        {
            zoomCamera.SetZoom(toRoom.orthoSize, toRoom.orthoLimits, instant);
        }
        else
        {
            zoomCamera.SetZoom(sceneSettings.defaultOrthoSize, sceneSettings.defaultZoomLimits, instant);
        }
    }

    #endregion

    #region Rotation

    private bool isRotationDisabled()
    {
        Debug.Log(string.Format("isMoving:{0}, isCloseup:{1}, isReturning: {2}", moveCamera.IsMoving, closeupCamera.IsCloseup, closeupCamera.IsReturning));
        // Blocked while the camera moves, while in close-up, or while returning from one. A
        // rotation already running does not block here, so a second request still reaches
        // ScheduleRotation.
        return moveCamera.IsMoving || closeupCamera.IsCloseup || closeupCamera.IsReturning;
    }

    private bool canRotateInCloseup()
    {
        return closeupCamera.IsCloseup && !closeupCamera.IsReturning;
    }

    public void Rotate(bool isClockwise)
    {
        // In an active close-up the rotate input switches the close-up camera; isRotationDisabled
        // then returns true, so no room rotation is scheduled.
        if (canRotateInCloseup())
            closeupCamera.ChangeCamera();

        if (isRotationDisabled())
            return;

        rotationScheduler.ScheduleRotation(isClockwise);
    }

    #endregion

    #region Pan
    private bool isPanEnabled()
    {
        // Pan is allowed during a rotation but not during a move or a close-up.
        return ! moveCamera.IsMoving && !closeupCamera.IsCloseup;
    }

    public void Pan(Vector3 delta)
    {
        if (!isPanEnabled())
            return;

        panCamera.Pan(delta);
    }
    #endregion

    #region Zoom

    private bool isZoomEnabled()
    {
        return !moveCamera.IsMoving && !rotationScheduler.IsRotating;
    }

    private bool isReturnFromCloseup(float zoomDelta)
    {
        // In close-up a positive delta triggers a return instead of a zoom, and it bypasses the
        // move and rotation check below.
        return zoomDelta > 0 && closeupCamera.IsCloseup;
    }

    public void Zoom(float zoomDelta)
    {
        if (isReturnFromCloseup(zoomDelta))
        {
            Debug.Log("Returning from closeup");
            closeupCamera.Return();
            return;
        }

        if (!isZoomEnabled())
            return;

        zoomCamera.Zoom(zoomDelta);
    }
    #endregion

    #region CloseUp

    bool isCloseUpEnabled()
    {
        return !moveCamera.IsMoving && !rotationScheduler.IsRotating;
    }

    public void CloseUpView(CloseupView closeupView)
    {
        if (!isCloseUpEnabled())
            return;
        
        // Passes the scheduler's current rotation along with the chosen view.
        closeupCamera.Closeup(closeupView, rotationScheduler.CurRotation);
        
    }
    #endregion
}
