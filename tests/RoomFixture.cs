/*
 * Builds the room scene in the engine host the way the scene files would, and hands tests its
 * objects along with touch helpers. The constructor resets the host, fills scene and light
 * settings, registers RoomScene (and MenuScene when there is no navigator), loads it and runs two
 * frames. Loading calls Build and then the caller's callback, so extra objects join the scene
 * before it starts. Static helpers turn world positions into screen points and screen paths into
 * per-frame touch arrays; TapProbe and InitProbe record taps and init calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DigitalRubyShared;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The room scene as the scene files would build it: two rooms, camera holder, view manager, inventory, sound, menu.
// nav adds a RoomNavigator (CameraMove, Door) and puts the message panel in RoomScene instead of a MenuScene;
// view: false leaves out the view manager, so the navigator alone runs InitAwake/InitStart.
public class RoomFixture
{
    public static readonly Vector2 Center = new Vector2(640, 360);
    public SceneSettings S;
    public LightSettings L;
    public Room R1, R2;
    public Transform Holder, Cam;
    public Camera Camera;
    public FingersScript Fingers;
    public RoomViewManager V;
    public MoveCamera Move;
    public PanCamera Pan;
    public CloseupCamera Closeup;
    public RotationScheduler Rot;
    public RoomNavigator Nav;
    public Inventory Inv;
    public RoomMenuProxy Menu;
    public InventoryDisplay Slots;
    public TextMeshProUGUI Shards;
    public CloseupView View;
    public GameObject OnObj, OffObj;
    public RoomNavigationData Door;
    public AudioSource Audio;
    public AudioClip Clip;
    /// <summary>
    /// Message and Panel read the menu built by BuildMenu; Panel is the Message object holding the
    /// text.
    /// </summary>
    public TextMeshProUGUI Message => Menu.messageText;
    public GameObject Panel => Message.transform.parent.gameObject;

    public RoomFixture(Action<RoomFixture> build = null, bool nav = false, bool view = true)
    {
        // The host is reset before anything is created, so a new fixture starts fresh.
        EngineHost.Reset();
        S = ScriptableObject.CreateInstance<SceneSettings>();
        S.roomTransitionTime = 0.4f;
        S.cameraRotationTime = 0.5f;
        S.cameraRotationTimeFast = 0.25f;
        S.closeupZoomTime = 0.3f;
        S.wallMoveTime = 0.2f;
        S.wallUpY = 3;
        S.swipeLength = 0.5f;
        S.zoomSpeed = 2;
        S.defaultOrthoSize = 4;
        S.defaultZoomLimits = new Vector2(3, 7);
        S.panDistance = 1;
        S.panSpeed = 30;
        S.panSpeedCoeff = 0.01f;
        L = ScriptableObject.CreateInstance<LightSettings>();
        // A colour of its own, so tests can tell the default on colour from the custom red and
        // blue.
        L.defaultOnColor = new Color(0.8f, 0.7f, 0.6f);
        L.defaultOffColor = Color.gray;
        // Runs when RoomScene loads: the standard objects are built first, so the callback can use
        // R1, Door and the rest.
        EngineHost.AddScene("RoomScene", () =>
        {
            Build(nav, view);
            build?.Invoke(this);
        });
        // Without a navigator the message panel and inventory slots live in a separate MenuScene.
        if (!nav)
            EngineHost.AddScene("MenuScene", () => BuildMenu(true));
        SceneManager.LoadScene("RoomScene");
        EngineHost.Frame();
        // Two frames pass before the constructor returns, so tests begin with the scene loaded and
        // running.
        EngineHost.Frame();
    }

    void Build(bool nav, bool view)
    {
        R1 = MakeRoom("Room1", Vector3.zero);
        // Room 2 sits 20 units away with its own zoom (size 6 within 5 to 9) and blue light, and
        // stays inactive until a room switch shows it.
        R2 = MakeRoom("Room2", new Vector3(20, 0, 0));
        R2.useCustomZoom = true;
        R2.orthoSize = 6;
        R2.orthoLimits = new Vector2(5, 9);
        R2.customLightOnState = true;
        R2.stateOnLight = Color.blue;
        R2.gameObject.SetActive(false);
        // The holder goes 20 units behind the origin along the camera's view direction, and the
        // camera under it turns by the same rotation, so it looks at room 1.
        var rot = Quaternion.Euler(S.cameraRotation);
        Holder = new GameObject("CameraHolder").transform;
        Holder.position = rot * new Vector3(0, 0, -20);
        var cam = new GameObject("Camera");
        // Camera.main finds the camera by this tag, which ScreenOf relies on.
        cam.tag = "MainCamera";
        Camera = cam.AddComponent<Camera>();
        Cam = cam.transform;
        Cam.SetParent(Holder, false);
        Cam.localRotation = rot;
        Fingers = new GameObject("Fingers").AddComponent<FingersScript>();
        if (nav)
        {
            // Navigator values match the scene settings above, so both set-ups move and rotate
            // over the same times.
            var mover = cam.AddComponent<CameraMove>();
            mover.maxDistance = 1;
            mover.speedCoeff = 0.01f;
            mover.moveSpeed = 30;
            Nav = new GameObject("Navigator").AddComponent<RoomNavigator>();
            Nav.startRoom = R1;
            Nav.allRooms = new[] { R1, R2 };
            Nav.cameraHolder = Holder;
            Nav.cameraMoveTime = 0.4f;
            Nav.cameraRotationTime = 0.5f;
            Nav.wallMoveTime = 0.2f;
            Nav.wallUpY = 3;
            // Door is a ready room switch from room 1 to room 2 that tests hand to reactions and
            // states.
            Door = Nav.gameObject.AddComponent<RoomNavigationData>();
            (Door.roomFrom, Door.roomTo) = (R1, R2);
            BuildMenu(false);
        }
        else
        {
            // Without the navigator, SceneInit gets the settings and the fingers script, the
            // latter set by field name through SetField.
            var init = new GameObject("SceneInit").AddComponent<SceneInit>();
            init.sceneSettings = S;
            init.touchDebug = true;
            EngineHost.SetField(init, "fingersScript", Fingers);
        }
        new GameObject("Touch").AddComponent<TouchProcessor>().settings = S;
        // With view false the view manager and its camera parts are never made, so V, Move, Pan,
        // Closeup and Rot stay null.
        if (view)
            BuildView();
        Inv = new GameObject("Inventory").AddComponent<Inventory>();
        Inv.pickUpDisplayPrefab = new GameObject("PickUpDisplay");
        Inv.pickUpDisplayPrefab.SetActive(false);
        var sound = new GameObject("Sound", typeof(AudioSource));
        Audio = sound.GetComponent<AudioSource>();
        var assets = ScriptableObject.CreateInstance<SoundAssets>();
        // Only Sound.Tap has a clip; Clip keeps it so tests can match one-shot records such as
        // (F.Clip, 0.5f).
        assets.soundDict = new Dictionary<Sound, AudioClip> { { Sound.Tap, Clip = new AudioClip() } };
        sound.AddComponent<SoundManager>().soundAssets = assets;
    }

    void BuildView()
    {
        // All the camera parts sit on one object and are wired to the manager by field; Move also
        // gets the pan camera.
        var go = new GameObject("View");
        V = go.AddComponent<RoomViewManager>();
        Move = go.AddComponent<MoveCamera>();
        Pan = go.AddComponent<PanCamera>();
        Closeup = go.AddComponent<CloseupCamera>();
        Rot = go.AddComponent<RotationScheduler>();
        Move.panCamera = Pan;
        V.sceneSettings = S;
        V.lightSettings = L;
        V.moveCamera = Move;
        V.panCamera = Pan;
        V.zoomCamera = go.AddComponent<ZoomCamera>();
        V.closeupCamera = Closeup;
        V.rotationScheduler = Rot;
        V.startRoom = R1;
        V.cameraHolder = Holder;
        V.cameraTransform = Cam;
    }

    static Room MakeRoom(string name, Vector3 pos)
    {
        var room = new GameObject(name).AddComponent<Room>();
        room.transform.position = pos;
        // Exactly four walls, parented without changing their local placement, so AssertWalls can
        // check them by index 0 to 3.
        room.Walls = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            room.Walls[i] = new GameObject("Wall" + i);
            room.Walls[i].transform.SetParent(room.transform, false);
        }
        return room;
    }

    // The message panel; slots adds the inventory display.
    void BuildMenu(bool slots)
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        var message = new GameObject("Message", typeof(RectTransform));
        message.transform.SetParent(canvas.transform);
        Menu = canvas.AddComponent<RoomMenuProxy>();
        Menu.messageText = new GameObject("Text", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        Menu.messageText.transform.SetParent(message.transform);
        if (!slots)
            return;
        var panel = new GameObject("Panel", typeof(RectTransform));
        // Four slots, each an Image border with a disabled Icon child; Border and Icon reach them
        // by child index.
        for (int i = 0; i < 4; i++)
        {
            var slot = new GameObject("Slot" + i, typeof(RectTransform), typeof(Image));
            slot.transform.SetParent(panel.transform);
            var icon = new GameObject("Icon", typeof(RectTransform)).AddComponent<Image>();
            icon.enabled = false;
            icon.transform.SetParent(slot.transform);
        }
        Slots = canvas.AddComponent<InventoryDisplay>();
        Slots.inventoryPanel = (RectTransform)panel.transform;
        Slots.shardCountText = Shards = new GameObject("Shards", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        Slots.onColor = Color.green;
        Slots.offColor = Color.black;
    }

    // An object with a BoxCollider in room 1 (or under parent).
    public GameObject Box(string name, Vector3 pos, Transform parent = null)
    {
        var go = new GameObject(name, typeof(BoxCollider));
        go.transform.SetParent(parent ?? R1.transform);
        go.transform.position = pos;
        return go;
    }

    // A close-up view in room 1 with its two cameras and one object to show, one to hide.
    public void AddCloseup()
    {
        // OnObj starts inactive and OffObj active, so a close-up that flips them shows a visible
        // change.
        var go = Box("Closeup", new Vector3(0, 0.5f, -2));
        View = go.AddComponent<CloseupView>();
        View.closeupCameraLeft = CloseCam(go, -3, 30);
        View.closeupCameraRight = CloseCam(go, 3, -30);
        OnObj = new GameObject("On");
        OnObj.SetActive(false);
        OffObj = new GameObject("Off");
        View.EnableOnCloseup = new[] { OnObj };
        View.DisableOnCloseup = new[] { OffObj };
    }

    static Camera CloseCam(GameObject view, float x, float yaw)
    {
        var c = new GameObject("Cam" + x).AddComponent<Camera>();
        // Starts disabled; each sits 3 units to one side at world (x, 2, -4), pitched down 20° and
        // yawed 30° back toward the middle.
        c.enabled = false;
        c.orthographicSize = 1.5f;
        c.transform.SetParent(view.transform);
        c.transform.SetPositionAndRotation(new Vector3(x, 2, -4), Quaternion.Euler(20, yaw, 0));
        return c;
    }

    public static InventoryItem Item(string name)
    {
        var item = ScriptableObject.CreateInstance<InventoryItem>();
        item.name = name;
        item.sprite = new Sprite();
        return item;
    }

    public Image Border(int slot) => Slots.inventoryPanel.GetChild(slot).GetComponent<Image>();
    public Image Icon(int slot) => Slots.inventoryPanel.GetChild(slot).GetChild(0).GetComponent<Image>();

    public static void AssertWalls(Room room, params int[] shown)
    {
        for (int i = 0; i < 4; i++)
        {
            // Listed walls must be active and lowered to local y 0 within three decimals; all
            // others must be inactive.
            Assert.Equal(shown.Contains(i), room.Walls[i].activeSelf);
            if (shown.Contains(i))
                Assert.Equal(0f, room.Walls[i].transform.localPosition.y, 3);
        }
    }

    public static Vector2 ScreenOf(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        return new Vector2(p.x, p.y);
    }

    // Fingers over frames: Began, Moved to at(1) by the last but one frame, Ended there, then none.
    public static void Touches(int frames, Func<float, Vector2[]> at)
    {
        for (int f = 0; f <= frames; f++)
        {
            // With frames 6, f runs 0 to 6 and t = min(1, f / 5) gives 0, 0.2 … 1, 1, with Began
            // at f 0 and Ended at f 6; Tap uses frames 1, so f 0 is Began and f 1 Ended, both at t
            // 1. Each finger's id is its array index.
            var phase = f == 0 ? TouchPhase.Began : f == frames ? TouchPhase.Ended : TouchPhase.Moved;
            var p = at(frames > 1 ? Math.Min(1f, f / (frames - 1f)) : 1f);
            EngineHost.SetTouches(p.Select((v, i) => new Touch { fingerId = i, position = v, phase = phase }).ToArray());
            EngineHost.Frame();
        }
        // A final frame with no touches follows the Ended frame.
        EngineHost.SetTouches();
        EngineHost.Frame();
    }

    public static void Tap(Vector2 p) => Touches(1, t => new[] { p });

    public static void TapOn(Component c) => Tap(ScreenOf(c.transform.position));

    /// <summary>
    /// One finger moves from the centre by inches × Screen.dpi pixels to the right or left.
    /// </summary>
    public static void Swipe(bool right, float inches = 1.5f) =>
        Touches(6, t => new[] { Center + new Vector2((right ? t : -t) * inches * Screen.dpi, 0) });

    public static void Pinch(float ratio) => Touches(8, t =>
    {
        // Half the finger gap goes from 100 to 100 × ratio, so ratio 2 spreads the fingers from
        // 200 to 400 pixels apart.
        var d = new Vector2(100 * (1 + (ratio - 1) * t), 0);
        return new[] { Center - d, Center + d };
    });

    public static void PanBy(Vector2 delta) => Touches(8, t => new[]
    {
        Center - new Vector2(100, 0) + delta * t, Center + new Vector2(100, 0) + delta * t
    });
}

public class TapProbe : MonoBehaviour, ITapable
{
    public int Taps;
    public void Tap() => Taps++;
}

public class InitProbe : MonoBehaviour, IInit
{
    /// <summary>
    /// Static, so shared by every probe across scenes; entries are "A " or "S " plus the object
    /// name.
    /// </summary>
    public static readonly List<string> Log = new List<string>();
    public void InitAwake() => Log.Add("A " + name);
    public void InitStart() => Log.Add("S " + name);
}
