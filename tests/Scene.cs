using System;
using System.Collections.Generic;
using System.Linq;
using Calsaza;
using DigitalRubyShared;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using static UnityEngine.EngineHost;

// RoomScene built in code as its scene file would.
static class Stage
{
    public static Room Room1, Room2;
    public static Transform Holder;
    public static AudioSource Audio;
    public static AudioClip Clip;
    public static TextMeshProUGUI Message;
    public static GameObject Panel;
    public static InventoryItem Key;
    public static RoomNavigationData Door;

    // Loads RoomScene (index 0); more adds objects inside its build.
    public static void Build(Action more = null, bool view = true)
    {
        Reset();
        AddScene("RoomScene", () =>
        {
            Fill(view);
            more?.Invoke();
        });
        SceneManager.LoadScene("RoomScene");
        Frame();
    }

    static void Fill(bool view)
    {
        var settings = ScriptableObject.CreateInstance<SceneSettings>();
        settings.swipeLength = settings.roomTransitionTime = settings.closeupZoomTime = 0.5f;
        settings.defaultOrthoSize = 5f;
        Holder = new GameObject("CameraHolder").transform;
        Holder.position = new Vector3(0, 0, -10);
        var cam = new GameObject("Camera", typeof(Camera), typeof(CameraMove)) { tag = "MainCamera" };
        cam.transform.SetParent(Holder, false);
        new GameObject("Fingers", typeof(FingersScript));
        new GameObject("Touch").AddComponent<TouchProcessor>().settings = settings;
        Room1 = NewRoom("Room1", 0);
        Room2 = NewRoom("Room2", 20);
        Room2.gameObject.SetActive(false);
        var nav = new GameObject("Navigator").AddComponent<RoomNavigator>();
        (nav.startRoom, nav.allRooms, nav.cameraHolder, nav.cameraMoveTime) = (Room1, new[] { Room1, Room2 }, Holder, 0.5f);
        Door = nav.gameObject.AddComponent<RoomNavigationData>();
        (Door.roomFrom, Door.roomTo) = (Room1, Room2);
        if (view)
        {
            var v = new GameObject("View", typeof(MoveCamera), typeof(PanCamera), typeof(ZoomCamera), typeof(CloseupCamera), typeof(RotationScheduler));
            var rvm = v.AddComponent<RoomViewManager>();
            (rvm.sceneSettings, rvm.startRoom, rvm.cameraHolder, rvm.cameraTransform) = (settings, Room1, Holder, cam.transform);
            rvm.lightSettings = ScriptableObject.CreateInstance<LightSettings>();
            rvm.lightSettings.defaultOffColor = Color.gray;
            (rvm.moveCamera, rvm.zoomCamera, rvm.closeupCamera, rvm.rotationScheduler) =
                (v.GetComponent<MoveCamera>(), v.GetComponent<ZoomCamera>(), v.GetComponent<CloseupCamera>(), v.GetComponent<RotationScheduler>());
            rvm.moveCamera.panCamera = v.GetComponent<PanCamera>();
        }
        new GameObject("Inventory").AddComponent<Inventory>().pickUpDisplayPrefab = new GameObject("PickUpDisplay");
        Key = ScriptableObject.CreateInstance<InventoryItem>();
        var sound = new GameObject("Sound", typeof(AudioSource));
        Audio = sound.GetComponent<AudioSource>();
        var assets = ScriptableObject.CreateInstance<SoundAssets>();
        assets.soundDict = new Dictionary<Sound, AudioClip> { [Sound.Tap] = Clip = new AudioClip() };
        sound.AddComponent<SoundManager>().soundAssets = assets;
        var menu = new GameObject("Menu").AddComponent<RoomMenuProxy>();
        Panel = new GameObject("MessagePanel");
        Panel.transform.SetParent(menu.transform);
        Message = menu.messageText = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        Message.transform.SetParent(Panel.transform);
    }

    static Room NewRoom(string name, float x)
    {
        var room = new GameObject(name).AddComponent<Room>();
        room.transform.position = new Vector3(x, 0, 0);
        room.Walls = Enumerable.Range(0, 4).Select(i => new GameObject("Wall")).ToArray();
        foreach (var wall in room.Walls)
            wall.transform.SetParent(room.transform);
        return room;
    }

    // A tappable object in the first room.
    public static GameObject Thing(string name, float x)
    {
        var go = new GameObject(name, typeof(BoxCollider));
        go.transform.SetParent(Room1.transform);
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    // A touch on the object: down one frame, up the next.
    public static void Tap(Component c)
    {
        var p = Camera.main.WorldToScreenPoint(c.transform.position);
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
        {
            SetTouches(new Touch { position = new Vector2(p.x, p.y), phase = phase });
            Frame();
        }
        SetTouches();
    }

    // A plain object with its fields filled as a scene load does.
    public static T Make<T>(params (string name, object value)[] fields) where T : new()
    {
        var obj = new T();
        foreach (var f in fields)
            SetField(obj, f.name, f.value);
        return obj;
    }

    public static SimpleTransition Sim(State from, State to, float duration, params ITransitionAction[] actions) =>
        Make<SimpleTransition>(("From", from), ("To", to), ("duration", duration), ("actions", actions.ToList()));

    public static EmptyTransition Step(State from, State to) => Make<EmptyTransition>(("From", from), ("To", to));

    public static List<IStateDefinition> OffOn() => new List<IStateDefinition>
        { Make<Calsaza.EmptyState>(("State", State.Off)), Make<Calsaza.EmptyState>(("State", State.On)) };

    // Starts Off; by default Off and On step to each other.
    public static StatefulObject Stateful(string name, float x, params ITransition[] trans)
    {
        var s = Thing(name, x).AddComponent<StatefulObject>();
        s.startState = State.Off;
        s.stateList = OffOn();
        s.transitionList = trans.Length > 0 ? trans.ToList() : new List<ITransition> { Step(State.Off, State.On), Step(State.On, State.Off) };
        return s;
    }

    // Start and Rotatated step to each other; the sound plays entering Rotatated.
    public static StatefulObjectOld Old(string name, float x, IStateTransition onStart = null, IStateTransition onRotated = null, Sound sound = 0)
    {
        var old = Thing(name, x).AddComponent<StatefulObjectOld>();
        old.objectStates = new[] { new StateStruct { NextState = StateNames.Rotatated, state = onStart ?? new EmptyState() },
            new StateStruct { ThisState = StateNames.Rotatated, state = onRotated ?? new EmptyState(), sound = sound } };
        return old;
    }
}

// Records the durations it is given.
class Mark : AbstractAction
{
    public readonly List<float> Got = new();

    public override void DoAction(float duration) => Got.Add(duration);
}
