// The scene files of the example: builds RoomScene, MenuScene and EndOfDemoScene in code, the way
// Unity builds a scene from its file (objects, components, serialized fields filled before Awake),
// with blank placeholders for art. No game logic here: the project's own components do the rest.
using System.Collections.Generic;
using Calsaza;
using DigitalRubyShared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // The host's handle on the menu's inventory display (its slot buttons call it).
    public static InventoryDisplay InventoryDisplay;

    public static void AddToBuildList()
    {
        EngineHost.AddScene("RoomScene", BuildRoomScene);
        EngineHost.AddScene("MenuScene", BuildMenuScene);
        EngineHost.AddScene("EndOfDemoScene", BuildEndOfDemoScene);
    }

    private static void BuildRoomScene()
    {
        var settings = ScriptableObject.CreateInstance<SceneSettings>();
        settings.name = "SceneSettings";
        settings.panSpeed = 10f;
        settings.panSpeedCoeff = 0.01f;
        settings.panDistance = 2f;
        settings.shakeAmplitude = 0.2f;
        settings.cameraShakeTime = 0.3f;
        settings.cameraRotationTime = 0.5f;
        settings.cameraRotationTimeFast = 0.3f;
        settings.swipeLength = 0.5f;
        settings.zoomSpeed = 2f;
        settings.defaultOrthoSize = 5f;
        settings.defaultZoomLimits = new Vector2(3f, 7f);
        settings.closeupZoomTime = 0.4f;
        settings.roomTransitionTime = 0.5f;
        settings.wallMoveTime = 0.3f;
        settings.wallUpY = 6f;
        settings.wallDownY = 0f;
        // The camera looks down at 30 degrees from 20 units away, at the room's centre.
        settings.cameraRotation = new Vector3(30f, 45f, 0f);
        settings.cameraHolderPosition = new Vector3(-12.25f, 10f, -12.25f);

        var lights = ScriptableObject.CreateInstance<LightSettings>();
        lights.defaultOnColor = new Color(1f, 1f, 0.9f);
        lights.defaultOffColor = new Color(0.2f, 0.2f, 0.3f);

        // A prefab is an asset; here it is an inactive object that Inventory copies.
        var pickUpDisplay = Box("PickUpDisplay", null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        pickUpDisplay.SetActive(false);
        settings.pickUpDisplayPrefab = pickUpDisplay;

        Room room1 = MakeRoom("Room1", Vector3.zero);
        Room room2 = MakeRoom("Room2", new Vector3(20f, 0f, 0f));
        room2.useCustomZoom = true;
        room2.orthoSize = 4.5f;
        room2.orthoLimits = new Vector2(3f, 6f);

        var key = ScriptableObject.CreateInstance<InventoryItem>();
        key.name = "Key";
        key.sprite = new Sprite { name = "Key" };
        var keyObject = Box("Key", room1.transform, new Vector3(-1.5f, 0.15f, -1.5f), new Vector3(0.8f, 0.3f, 0.4f));
        var pickUp = keyObject.AddComponent<PickUpItem>();
        pickUp.item = key;
        pickUp.pickPoint = new GameObject("PickPoint").transform;
        pickUp.pickPoint.SetParent(keyObject.transform, false);
        pickUp.pickPoint.localPosition = new Vector3(0f, 0.5f, 0f);

        // The door: Off, a tap with the key selected opens it (On) and leads to the second room,
        // else shows the closed message for 1 s; On, a tap leads to the second room again.
        var open = new RoomTransitionAction { toRoom = room2 };
        var closed = new TextShowAction { LocaliseStr = "DoorIsClosed" };
        var unlock = new ItemConditionalTransition();
        EngineHost.SetField(unlock, "From", State.Off);
        EngineHost.SetField(unlock, "ToIfTrue", State.On);
        EngineHost.SetField(unlock, "ToIfFalse", State.Off);
        EngineHost.SetField(unlock, "durationIfTrue", 0.5f);
        EngineHost.SetField(unlock, "durationIfFalse", 1f);
        EngineHost.SetField(unlock, "item", key);
        EngineHost.SetField(unlock, "actionsTrue", new List<ITransitionAction> { open });
        EngineHost.SetField(unlock, "actionsFalse", new List<ITransitionAction> { closed });
        MakeDoor("Door", room1, unlock, Simple(State.On, State.On, 0.5f, new RoomTransitionAction { toRoom = room2 }));

        // A desk in the middle of the room with two close-up cameras.
        var desk = Box("Desk", room1.transform, new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 1f));
        var closeup = desk.AddComponent<CloseupView>();
        closeup.direction = Direction.TopLeft;
        closeup.closeupCameraLeft = CloseupCamera("CloseupLeft", desk.transform, 45f);
        closeup.closeupCameraRight = CloseupCamera("CloseupRight", desk.transform, 135f);

        // In the second room a door back, whose tap leads to the first room.
        MakeDoor("DoorBack", room2, Simple(State.Off, State.Off, 0.5f, new RoomTransitionAction { toRoom = room1 }));
        // Only the start room is active; Transition turns rooms on and off.
        room2.gameObject.SetActive(false);

        var holder = new GameObject("CameraHolder").transform;
        holder.position = room1.transform.position + settings.cameraHolderPosition;
        var cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>().orthographicSize = settings.defaultOrthoSize;
        cameraObject.transform.SetParent(holder, false);
        cameraObject.transform.localRotation = Quaternion.Euler(settings.cameraRotation);

        var fingers = new GameObject("FingersScript").AddComponent<FingersScript>();
        var init = new GameObject("SceneInit").AddComponent<SceneInit>();
        init.sceneSettings = settings;
        EngineHost.SetField(init, "fingersScript", fingers);
        new GameObject("TouchProcessor").AddComponent<TouchProcessor>().settings = settings;

        var viewObject = new GameObject("RoomViewManager");
        var view = viewObject.AddComponent<RoomViewManager>();
        view.sceneSettings = settings;
        view.lightSettings = lights;
        view.moveCamera = viewObject.AddComponent<MoveCamera>();
        view.panCamera = viewObject.AddComponent<PanCamera>();
        view.zoomCamera = viewObject.AddComponent<ZoomCamera>();
        view.closeupCamera = viewObject.AddComponent<CloseupCamera>();
        view.rotationScheduler = viewObject.AddComponent<RotationScheduler>();
        view.moveCamera.panCamera = view.panCamera;
        view.startRoom = room1;
        view.cameraHolder = holder;
        view.cameraTransform = cameraObject.transform;

        new GameObject("Inventory").AddComponent<Inventory>().pickUpDisplayPrefab = pickUpDisplay;

        var soundObject = new GameObject("SoundManager");
        soundObject.AddComponent<AudioSource>();
        var sounds = ScriptableObject.CreateInstance<SoundAssets>();
        sounds.soundDict = new Dictionary<Sound, AudioClip> { { Sound.Tap, new AudioClip { name = "tap" } } };
        soundObject.AddComponent<SoundManager>().soundAssets = sounds;
    }

    private static void BuildMenuScene()
    {
        var canvas = Ui("Canvas", null);

        var panel = Ui("MessagePanel", canvas);
        panel.gameObject.AddComponent<Image>();
        var message = Ui("MessageText", panel).gameObject.AddComponent<TextMeshProUGUI>();
        panel.gameObject.SetActive(false);
        Ui("RoomMenu", canvas).gameObject.AddComponent<RoomMenuProxy>().messageText = message;

        var display = Ui("InventoryDisplay", canvas).gameObject.AddComponent<InventoryDisplay>();
        display.onColor = new Color(1f, 0.8f, 0.2f);
        display.offColor = Color.white;
        display.onBorder = new Sprite { name = "BorderOn" };
        display.offBorder = new Sprite { name = "BorderOff" };
        display.inventoryPanel = (RectTransform)Ui("InventoryPanel", canvas);
        for (int i = 0; i < 4; i++)
        {
            var slot = Ui("Slot" + i, display.inventoryPanel);
            var border = slot.gameObject.AddComponent<Image>();
            border.color = display.offColor;
            border.sprite = display.offBorder;
            Ui("Item", slot).gameObject.AddComponent<Image>().enabled = false;
        }
        display.shardCountText = Ui("ShardCount", canvas).gameObject.AddComponent<TextMeshProUGUI>();
        display.shardCountText.text = "0";
        InventoryDisplay = display;

        var timer = Ui("Timer", canvas).gameObject;
        timer.AddComponent<TextMeshProUGUI>();
        timer.AddComponent<TimerDisplay>();
    }

    private static void BuildEndOfDemoScene()
    {
        Ui("EndOfDemoButtons", Ui("Canvas", null)).gameObject.AddComponent<EndOfDemoButtons>();
    }

    // A room at the root with its four walls, indexed by the side they stand on: +z, +x, -z, -x.
    private static Room MakeRoom(string name, Vector3 position)
    {
        var room = new GameObject(name).AddComponent<Room>();
        room.transform.position = position;
        room.Walls = new[]
        {
            Box("Wall0", room.transform, new Vector3(0f, 0f, 4f), new Vector3(8f, 3f, 0.2f)),
            Box("Wall1", room.transform, new Vector3(4f, 0f, 0f), new Vector3(0.2f, 3f, 8f)),
            Box("Wall2", room.transform, new Vector3(0f, 0f, -4f), new Vector3(8f, 3f, 0.2f)),
            Box("Wall3", room.transform, new Vector3(-4f, 0f, 0f), new Vector3(0.2f, 3f, 8f))
        };
        foreach (var wall in room.Walls)
        {
            // The wall stands on its origin.
            wall.GetComponent<BoxCollider>().center = new Vector3(0f, 1.5f, 0f);
        }
        return room;
    }

    // Placeholder geometry: a box collider and a renderer with a blank material.
    private static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        go.AddComponent<BoxCollider>().size = size;
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
        return go;
    }

    // A door in the room's back wall (+z), Off at the start, with definitions for Off and On.
    private static void MakeDoor(string name, Room room, params ITransition[] transitions)
    {
        var door = Box(name, room.transform, new Vector3(1.5f, 1.25f, 3.8f), new Vector3(1.5f, 2.5f, 0.2f))
            .AddComponent<StatefulObject>();
        door.startState = State.Off;
        door.stateList.Add(StateDef(State.Off));
        door.stateList.Add(StateDef(State.On));
        door.transitionList.AddRange(transitions);
    }

    private static IStateDefinition StateDef(State state)
    {
        var definition = new Calsaza.EmptyState();
        EngineHost.SetField(definition, "State", state);
        return definition;
    }

    private static ITransition Simple(State from, State to, float duration, ITransitionAction action)
    {
        var transition = new SimpleTransition();
        EngineHost.SetField(transition, "From", from);
        EngineHost.SetField(transition, "To", to);
        EngineHost.SetField(transition, "duration", duration);
        EngineHost.SetField(transition, "actions", new List<ITransitionAction> { action });
        return transition;
    }

    // A disabled camera 4 units from the target, looking down at it at 30 degrees from the yaw given.
    private static Camera CloseupCamera(string name, Transform target, float yaw)
    {
        var go = new GameObject(name);
        go.transform.SetParent(target, false);
        go.transform.rotation = Quaternion.Euler(30f, yaw, 0f);
        go.transform.position = target.position - go.transform.forward * 4f;
        var camera = go.AddComponent<Camera>();
        camera.orthographicSize = 1.5f;
        camera.enabled = false;
        return camera;
    }

    private static Transform Ui(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
