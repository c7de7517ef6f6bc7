/*
 * Moves the camera between rooms and rotates it in 90-degree steps around the current room,
 * raising and lowering that room's walls to match. Walls at CurDirection and CurDirection+1 (mod
 * 4) are lowered and visible, and the other two are raised and hidden. moveInProgress and
 * rotationInProgress are set when a tween starts and cleared when it completes, and Move and
 * Rotate return while either is set. Start runs the IInit components of every room, hides the
 * walls of all rooms except the start room, then sets the start room's walls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class RoomNavigator : MonoBehaviour
{
    public Room startRoom;
    public Room[] allRooms;

    public Transform cameraHolder;

    public float cameraMoveTime;
    public float cameraRotationTime;
    public float wallMoveTime;
    

    /// <summary>
    /// Grows by 1 per clockwise turn and by 3 per counterclockwise turn, so it stays non-negative;
    /// it is only ever used mod 4.
    /// </summary>
    public int CurDirection { get; private set; }
    private Room curRoom;
    private Room lastRoom;
    private Transform rotationPoint;
    private bool rotationInProgress, moveInProgress;

    public static RoomNavigator Instance;
    public float wallUpY;
    public float wallDownY;
    public StateChangeEvent OnTransition;

    private Transform cameraTransform;
    private CameraMove cameraMove;

    #region Init

    private void Awake()
    {
        OnTransition = new StateChangeEvent();
        // Falls back to the main camera when no holder is set; CameraMove is searched on that
        // transform and its children.
        if(cameraHolder != null)
            cameraTransform = cameraHolder;
        else
            cameraTransform = Camera.main.transform;
        cameraMove = cameraTransform.GetComponentInChildren<CameraMove>();
        Instance = this;
    }

    public void InitSettings(SceneSettings settings)
    {
        cameraMoveTime = settings.roomTransitionTime;
        cameraRotationTime = settings.cameraRotationTime;
        wallDownY = settings.wallDownY;
        wallUpY = settings.wallUpY;
        wallMoveTime = settings.wallMoveTime;
    }

    void Start()
    {
        curRoom = startRoom;
        lastRoom = null;

        rotationPoint = new GameObject("RotationPoint").transform;

        // Components are initialized first; then every other room's walls are hidden, and the
        // start room's walls are set for direction 0.
        InitRoom();
        InitialDisableWalls();
        SwitchWalls();
    }

    private void InitRoom()
    {
        foreach (Room room in allRooms)
        {
            // Two passes, so every room's InitAwake calls finish before any InitStart call, as
            // with Awake and Start. Within a room, the root's components go first, then those on
            // descendants, inactive ones included.
            var initComponents = room.GetComponents<IInit>();
            Debug.Log("InitC: " + initComponents.Length);
            InitComponentArray(initComponents);
            // Includes inactive children, less the components on the room root already called.
            var allInitComponents = room.transform.GetComponentsInChildren<IInit>(true).Except(initComponents).ToArray();
            InitComponentArray(allInitComponents);
        }

        foreach (Room room in allRooms)
        {
            var initComponents = room.GetComponents<IInit>();
            Debug.Log("StartC: " + initComponents.Length);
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

    private void InitialDisableWalls()
    {
        foreach (Room room in allRooms)
        {
            if (room != curRoom)
            {
                foreach (GameObject wall in room.Walls)
                {
                    wall.SetActive(false);
                }
            }
        }
    }
    #endregion

    #region Move

    public void Move(RoomNavigationData roomTransition)
    {
        if (moveInProgress || rotationInProgress)
            return;
        // Transitions are two-way: the call is accepted when either end is the current room and
        // ignored otherwise.
        if (roomTransition.roomFrom!=curRoom && roomTransition.roomTo!=curRoom)
            return;
        // Example: with roomFrom A, roomTo B and current room B, the camera goes back to A.
        if (curRoom == roomTransition.roomTo)
        {
            lastRoom = roomTransition.roomTo;
            curRoom = roomTransition.roomFrom;
        }
        else
        {
            lastRoom = roomTransition.roomFrom;
            curRoom = roomTransition.roomTo;
        }
        lastRoom.DisableRoom();
        curRoom.EnableRoom();

        MoveCamera();

        SwitchWalls();

        // Listeners are notified of each accepted move; Rotate sends the same notification.
        OnTransition.Invoke(null,StateNames.Rotatated,StateNames.Rotatated);
    }

    private void SwitchWalls()
    {
        EnableWall(CurDirection % 4);
        EnableWall((1 + CurDirection) % 4);
        DisableWall((2 + CurDirection) % 4);
        DisableWall((3 + CurDirection) % 4);
    }

    private void MoveCamera()
    {
        moveInProgress = true;
        Sequence moveSequence = DOTween.Sequence();
        Vector3 moveVector = curRoom.Position - lastRoom.Position;
        Debug.Log(string.Format("camera moveVector: {0}", moveVector));

        moveSequence.Append(cameraTransform.DOMove(cameraTransform.position + moveVector, cameraMoveTime));
        // Insert at 0 runs the camera's own return-to-start tween alongside the move rather than
        // after it.
        moveSequence.Insert(0, cameraMove.MoveToStart(cameraMoveTime));

        // Only the sequence's completion clears the flag, so Move and Rotate stay blocked for the
        // whole move.
        moveSequence.onComplete += () => moveInProgress = false;
    }
    #endregion

    #region Rotation
    public void Rotate(bool isClockwise)
    {
        if (moveInProgress || rotationInProgress)
            return;
        CurDirection += isClockwise ? 1 : 3;
        RotateCamera(isClockwise);
        // Example: turning clockwise from direction 0 makes CurDirection 1; RotateCamera lowers
        // wall 2 and this raises wall 0, leaving walls 1 and 2 down.
        if (isClockwise)
        {
            DisableWall((3 + CurDirection) % 4);
        }
        else
        {
            DisableWall((2 + CurDirection) % 4);
        }
        OnTransition.Invoke(null, StateNames.Rotatated, StateNames.Rotatated);
    }

    private void EnableWall(int wallIndex)
    {
        Transform wallTrans = curRoom.Walls[wallIndex].transform;
        WallMoveDown(wallTrans);
    }

    private void WallMoveDown(Transform wallTrans)
    {
        // A hidden wall is first placed at wallUpY so it slides down; a visible one tweens from
        // wherever it is.
        bool wasDisabled = !wallTrans.gameObject.activeSelf;
        wallTrans.gameObject.SetActive(true);

        Vector3 pos = wallTrans.localPosition;

        if (wasDisabled)
        {
            pos.y = wallUpY;
            wallTrans.localPosition = pos;
        }

        pos.y = wallDownY;
        MoveWall(wallTrans, pos);
    }

    private void DisableWall(int wallIndex)
    {
        Transform wallTrans = curRoom.Walls[wallIndex].transform;
        WallMoveUp(wallTrans);
    }

    private void WallMoveUp(Transform wallTrans)
    {
        Vector3 pos = wallTrans.localPosition;
        pos.y = wallDownY;
        wallTrans.localPosition = pos;

        pos.y = wallUpY;
        var tweener = MoveWall(wallTrans, pos);
        // If a later MoveWall kills this tween, onComplete does not run and the wall stays active.
        tweener.onComplete += () => wallTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// One tween per wall, so a new move kills the old one instead of both fighting over
    /// localPosition.
    /// </summary>
    private Dictionary<Transform, Tweener> wallTweeners = new Dictionary<Transform, Tweener>();
    private Tweener MoveWall(Transform wallTrans, Vector3 pos)
    {
        if (wallTweeners.TryGetValue(wallTrans, out Tweener old))
            old.Kill();
        // Returned so the caller can attach completion work, and stored so the next move of this
        // wall can kill it.
        return wallTweeners[wallTrans] = wallTrans.DOLocalMove(pos, wallMoveTime);
    }

    private void RotateCamera(bool isClockwise)
    {
        rotationInProgress = true;
        // The camera is parented to a pivot at the room's position during the turn, so rotating
        // the pivot swings the camera around the room; its old parent is restored on completion.
        rotationPoint.position = curRoom.Position;
        Transform cameraParent = cameraTransform.parent;
        cameraTransform.parent = rotationPoint;
        Vector3 rotationVector = Vector3.up * (isClockwise ? 90f : -90f);
        Vector3 wallVector = Vector3.forward * (isClockwise ? 90f : -90f);
        // The wall coming into view is lowered while the camera turns.
        if (isClockwise)
        {
            EnableWall((1 + CurDirection) % 4);
        }
        else
        {
            EnableWall(CurDirection % 4);
        }
        Sequence rotationSequence = DOTween.Sequence();
        // Adds 90 degrees around world Y, positive for clockwise, to the pivot's current Euler
        // angles; the pivot is kept between turns, so turns accumulate.
        rotationSequence.Append(rotationPoint.DORotate(rotationPoint.rotation.eulerAngles + rotationVector, cameraRotationTime));

        rotationSequence.onComplete += () =>
        {
            cameraTransform.parent = cameraParent;
            rotationInProgress = false;
        };
        rotationSequence.Play();
    }
    #endregion
}
