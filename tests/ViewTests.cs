/*
 * Exercises room viewing, camera turning, panning and zoom, closeups, room transitions and the
 * inventory through scripted scenes. Most tests build a RoomFixture, sometimes with a setup
 * callback that adds objects before startup, then feed gestures or direct calls and advance
 * simulated time with EngineHost.Run or Frame before asserting on transforms, camera size and
 * active flags. Static state such as InitProbe.Log and FirebaseLoader.App outlives a single test,
 * so tests that read it clear it first. The RoomRotation and CameraZoom tests skip the fixture and
 * call EngineHost.Reset themselves.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calsaza;
using Firebase.Analytics;
using Unity.Cloud.UserReporting.Plugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ViewTests
{
    /// <summary>
    /// Expected shift of the holder and camera after moving from R1 to R2; assertions add it to the
    /// starting position.
    /// </summary>
    static readonly Vector3 Offset = new Vector3(20, 0, 0);

    /// <summary>
    /// Passes when the two points lie within 0.01 units; the message prints both vectors when it
    /// fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

    /// <summary>
    /// Rotates p about the world Y axis through the origin, so Turned((1,0,0), 90) gives (0,0,-1).
    /// </summary>
    static Vector3 Turned(Vector3 p, float y) => Quaternion.Euler(0, y, 0) * p;

    [Fact]
    public void Start_LoadsSceneSetsUpViewAndRunsInits()
    {
        // Both statics persist between tests, so they are reset before this test checks the
        // ordered log and waits for App.
        InitProbe.Log.Clear();
        FirebaseLoader.App = null;
        // The callback runs before the fixture finishes starting, so probes on Room1, a child of
        // R1 and a child of R2, plus the Firebase object, all take part in startup.
        var f = new RoomFixture(r =>
        {
            r.R1.gameObject.AddComponent<InitProbe>();
            new GameObject("P1", typeof(InitProbe)).transform.SetParent(r.R1.transform);
            new GameObject("P2", typeof(InitProbe)).transform.SetParent(r.R2.transform);
            new GameObject("Firebase", typeof(FirebaseLoader), typeof(UserReportingConfigureOnly));
        });
        Assert.True(f.Fingers.ShowTouches);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Equal(4f, f.Camera.orthographicSize);
        Assert.True(f.L.defaultOnColor == RenderSettings.ambientLight);
        // Every "A" entry is expected before any "S" entry, each in the order Room1, P1, P2, so
        // one phase runs over all probes before the next begins.
        Assert.Equal(new[] { "A Room1", "A P1", "A P2", "S Room1", "S P1", "S P2" }, InitProbe.Log);
        Assert.True(f.R1.Walls[2].activeSelf);
        EngineHost.Run(0.3f);
        // AssertWalls always receives consecutive indices that follow the current rotation: 0 and
        // 1 here, 1 and 2 after one quarter turn, 2 and 3 after two.
        RoomFixture.AssertWalls(f.R1, 0, 1);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.NotNull(UnityUserReporting.CurrentClient);
        // App is set outside the simulated frames, so this polls in real time up to 200 times at
        // 10 ms, about two seconds, before the assertion.
        for (int i = 0; i < 200 && FirebaseLoader.App == null; i++)
            Thread.Sleep(10);
        Assert.NotNull(FirebaseLoader.App);

        // A fresh host with two registered scenes checks that loading "Old", which holds a
        // CanvasLoader, leaves two scenes loaded after 0.1 s.
        EngineHost.Reset();
        EngineHost.AddScene("Old", () => new GameObject("C", typeof(CanvasLoader)));
        EngineHost.AddScene("MenuScene", () => new GameObject("C", typeof(CanvasLoader)));
        SceneManager.LoadScene("Old");
        EngineHost.Run(0.1f);
        Assert.Equal(2, SceneManager.sceneCount);
    }

    [Fact]
    public void Tap_ReachesTapableHitOrItsParent()
    {
        // A carries its own TapProbe, while C has none but its parent P does, so P should count
        // the tap on C; the tap at (5,5) hits neither.
        GameObject a = null, child = null, parent = null;
        var f = new RoomFixture(r =>
        {
            a = r.Box("A", new Vector3(1.5f, 0.5f, 0));
            a.AddComponent<TapProbe>();
            parent = new GameObject("P", typeof(TapProbe));
            child = r.Box("C", new Vector3(-1.5f, 0.5f, 0), parent.transform);
        });
        var ta = a.GetComponent<TapProbe>();
        var tp = parent.GetComponent<TapProbe>();
        RoomFixture.TapOn(a.transform);
        RoomFixture.TapOn(child.transform);
        RoomFixture.Tap(new Vector2(5, 5));
        Assert.Equal(1, ta.Taps);
        Assert.Equal(1, tp.Taps);

        // With Fingers disabled, ClickFinder gets the same two touches and is expected to route
        // them the same way, raising each count to 2.
        f.Fingers.enabled = false;
        new GameObject("Finder", typeof(ClickFinder));
        foreach (var go in new[] { a, child })
        {
            EngineHost.SetTouches(new Touch { position = RoomFixture.ScreenOf(go.transform.position) });
            EngineHost.Frame();
        }
        Assert.Equal(2, ta.Taps);
        Assert.Equal(2, tp.Taps);
    }

    [Fact]
    public void TurnView_SwipeTurnsQuarterAboutRoomAndWallsFollow()
    {
        var f = new RoomFixture();
        var start = f.Holder.position;
        // A swipe given 0.2f leaves IsRotating false while the default swipe starts a turn, so
        // that argument decides whether the gesture counts.
        RoomFixture.Swipe(true, 0.2f);
        Assert.False(f.Rot.IsRotating);
        RoomFixture.Swipe(true);
        Assert.True(f.Rot.IsRotating);
        EngineHost.Run(1f);
        Near(Turned(start, 90), f.Holder.position);
        Assert.True(Quaternion.Euler(0, 90, 0) == f.Holder.rotation);
        Assert.Equal(1, f.Rot.CurRotation);
        RoomFixture.AssertWalls(f.R1, 1, 2);
    }

    [Fact]
    public void TurnView_SecondSwipeSameWayQueuesAnotherTurn()
    {
        var f = new RoomFixture();
        var start = f.Holder.position;
        // Both swipes land before any time passes; the second is queued rather than dropped,
        // giving 180 degrees and CurRotation 2 after one second.
        RoomFixture.Swipe(true);
        RoomFixture.Swipe(true);
        EngineHost.Run(1f);
        Near(Turned(start, 180), f.Holder.position);
        Assert.Equal(2, f.Rot.CurRotation);
        RoomFixture.AssertWalls(f.R1, 2, 3);
    }

    [Fact]
    public void TurnView_OppositeSwipeHalfwayComesBack()
    {
        var f = new RoomFixture();
        var start = f.Holder.position;
        RoomFixture.Swipe(true);
        // After 0.1 s the turn is partway, between 10 and 80 degrees, and the opposite swipe
        // reverses it back to the start and rotation 0.
        EngineHost.Run(0.1f);
        Assert.InRange(f.Holder.rotation.eulerAngles.y, 10f, 80f);
        RoomFixture.Swipe(false);
        EngineHost.Run(1f);
        Near(start, f.Holder.position);
        Assert.False(f.Rot.IsRotating);
        Assert.Equal(0, f.Rot.CurRotation);
        RoomFixture.AssertWalls(f.R1, 0, 1);
    }

    [Fact]
    public void RoomNavigator_RotateTurnsAboutRoomOneAtATime()
    {
        InitProbe.Log.Clear();
        // nav true and view false select the navigator setup; only Room1 carries a probe, so the
        // log holds just its two entries.
        var f = new RoomFixture(r => r.R1.gameObject.AddComponent<InitProbe>(), nav: true, view: false);
        Assert.Equal(new[] { "A Room1", "S Room1" }, InitProbe.Log);
        EngineHost.Run(0.3f);
        var start = f.Holder.position;
        f.Nav.Rotate(true);
        // Unlike swipes, a second Rotate in the same frame is not queued: CurDirection is 1 and
        // the holder turns only 90 degrees.
        f.Nav.Rotate(true);
        Assert.Equal(1, f.Nav.CurDirection);
        EngineHost.Run(1f);
        Near(Turned(start, 90), f.Holder.position);
        Assert.Null(f.Holder.parent);
        RoomFixture.AssertWalls(f.R1, 1, 2);
        // Turning back while the wall that left the view still rises brings it down to stay.
        f.Nav.wallMoveTime = 1f;
        f.Nav.Rotate(true);
        EngineHost.Run(0.6f);
        f.Nav.Rotate(false);
        EngineHost.Run(1.5f);
        RoomFixture.AssertWalls(f.R1, 1, 2);
    }

    [Fact]
    public void RoomRotation_DragTurnsThenSnapsToQuarter()
    {
        EngineHost.Reset();
        var room = new GameObject("R", typeof(RoomRotation)).transform;
        // Each frame drags -40 pixels; six frames give 240 pixels and 60 degrees, which is 0.25
        // degrees per pixel.
        for (int i = 0; i < 6; i++)
        {
            EngineHost.SetTouches(new Touch { deltaPosition = new Vector2(-40, 0), phase = TouchPhase.Moved });
            EngineHost.Frame();
        }
        Assert.InRange(room.eulerAngles.y, 59.9f, 60.1f);
        // With no touches the room snaps to the nearest quarter: 60 is nearer 90 than 0, and the
        // range allows up to 1.5 degrees of slack.
        EngineHost.SetTouches();
        EngineHost.Run(1f);
        Assert.InRange(room.eulerAngles.y, 90f, 91.5f);
    }

    [Fact]
    public void Pan_TwoFingersMoveCameraWithinPanDistance()
    {
        var f = new RoomFixture();
        // A -300 pixel two-finger pan moves the camera diagonally in local space, +x and -z, with
        // y unchanged, and the 0.5 to 1 range bounds the distance.
        RoomFixture.PanBy(new Vector2(-300, 0));
        Assert.InRange(f.Cam.localPosition.x, 0.5f, 1f);
        Assert.InRange(f.Cam.localPosition.z, -1f, -0.5f);
        Assert.Equal(0f, f.Cam.localPosition.y, 3);
    }

    [Fact]
    public void CameraMove_MoveCameraEasesTowardDeltaWithinMaxDistance()
    {
        var f = new RoomFixture(nav: true, view: false);
        var mover = f.Cam.GetComponent<CameraMove>();
        // A delta of (100,-100,0) is far beyond the limit; the first call reaches x 0.5, and eight
        // more frames settle the camera at (1,-1,-1), so the delta is capped.
        mover.MoveCamera(new Vector3(100, -100, 0));
        Assert.Equal(0.5f, f.Cam.localPosition.x, 3);
        for (int i = 0; i < 8; i++)
        {
            EngineHost.Frame();
            mover.MoveCamera(new Vector3(100, -100, 0));
        }
        Near(new Vector3(1, -1, -1), f.Cam.localPosition);
    }

    [Fact]
    public void Zoom_PinchAndMenuChangeOrthographicSize()
    {
        var f = new RoomFixture();
        // Pinching with 1.5 shrinks the size from its starting 4 to somewhere between 3 and 4,
        // while menu zoom with 1.5 scales the size by exactly 1.25, for example 3.5 to 4.375.
        RoomFixture.Pinch(1.5f);
        var size = f.Camera.orthographicSize;
        Assert.InRange(size, 3.01f, 3.99f);
        f.Menu.OnZoom(1.5f);
        Assert.Equal(size * 1.25f, f.Camera.orthographicSize, 3);
    }

    [Fact]
    public void Zoom_ClampsToRoomOrDefaultLimits()
    {
        var f = new RoomFixture();
        // In Room1 the size clamps to 3 at the low end and 7 at the high end; after moving to R2
        // the bounds become 5 and 9.
        f.Menu.OnZoom(0.01f);
        Assert.Equal(3f, f.Camera.orthographicSize);
        f.Menu.OnZoom(100f);
        Assert.Equal(7f, f.Camera.orthographicSize);
        f.V.Transition(f.R2);
        EngineHost.Run(0.5f);
        f.Menu.OnZoom(100f);
        Assert.Equal(9f, f.Camera.orthographicSize);
        f.Menu.OnZoom(0.01f);
        Assert.Equal(5f, f.Camera.orthographicSize);
    }

    [Fact]
    public void CameraZoom_OnZoomHalvesRatioWithinLimits()
    {
        EngineHost.Reset();
        var go = new GameObject("Cam", typeof(Camera));
        var zoom = go.AddComponent<CameraZoom>();
        // zoom sets the size limits to 2 and 5, and the frame lets the component start before
        // OnZoom is called.
        zoom.zoom = new Vector2(2, 5);
        EngineHost.Frame();
        var camera = go.GetComponent<Camera>();
        zoom.OnZoom(1.2f);
        // The expected 3.762 is 3.42 times 1.1: the ratio 1.2 applied at half strength, 1 + (1.2 -
        // 1) / 2.
        Assert.Equal(3.42f * 1.1f, camera.orthographicSize, 3);
        zoom.OnZoom(10f);
        Assert.Equal(5f, camera.orthographicSize);
        // Two tiny ratios push the size down to the lower limit of 2 and no further.
        zoom.OnZoom(0.01f);
        zoom.OnZoom(0.01f);
        Assert.Equal(2f, camera.orthographicSize);
    }

    [Fact]
    public void Closeup_TapFliesToViewCameraAndPinchReturns()
    {
        var f = new RoomFixture(r => r.AddCloseup());
        var start = f.Cam.position;
        var left = f.View.closeupCameraLeft.transform;
        // Tapping the view flies the camera to the left closeup camera, sets size 1.5, swaps OnObj
        // and OffObj and disables the view's collider so it can't be tapped again.
        RoomFixture.TapOn(f.View);
        EngineHost.Run(0.5f);
        Assert.True(f.Closeup.IsCloseup);
        Near(left.position, f.Cam.position);
        Assert.True(left.rotation == f.Cam.rotation);
        Assert.Equal(1.5f, f.Camera.orthographicSize);
        Assert.True(f.OnObj.activeSelf);
        Assert.False(f.OffObj.activeSelf);
        Assert.False(f.View.GetComponent<Collider>().enabled);
        // Pinching in with 0.5 leaves the closeup: the camera returns to its start under the
        // holder at size 4, and every toggled state is restored.
        RoomFixture.Pinch(0.5f);
        EngineHost.Run(0.5f);
        Assert.False(f.Closeup.IsCloseup);
        Near(start, f.Cam.position);
        Assert.Same(f.Holder, f.Cam.parent);
        Assert.Equal(4f, f.Camera.orthographicSize);
        Assert.False(f.OnObj.activeSelf);
        Assert.True(f.OffObj.activeSelf);
        Assert.True(f.View.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void Closeup_AfterTurnUsesCameraForOrientation()
    {
        var f = new RoomFixture(r => r.AddCloseup());
        // After one quarter turn the closeup uses the right camera instead of the left, so the
        // choice follows the current rotation.
        RoomFixture.Swipe(true);
        EngineHost.Run(1f);
        RoomFixture.TapOn(f.View);
        EngineHost.Run(0.5f);
        Near(f.View.closeupCameraRight.transform.position, f.Cam.position);
    }

    [Fact]
    public void TapToZoom_SetsFixedCloseup()
    {
        GameObject box = null;
        var f = new RoomFixture(r => (box = r.Box("Z", new Vector3(0, 0.5f, 0))).AddComponent<TapToZoom>());
        // TapToZoom acts within the tap, with no frames run, disabling the box collider and
        // placing the camera at a fixed position with size 2.
        RoomFixture.TapOn(box.transform);
        Assert.False(box.GetComponent<BoxCollider>().enabled);
        Assert.Equal(2f, f.Camera.orthographicSize);
        Near(new Vector3(-17.2f, 12.7f, -16.5f), f.Cam.position);
    }

    [Fact]
    public void ChangeRoom_TransitionActionMovesCameraAndSetsRoom()
    {
        var f = new RoomFixture();
        var start = f.Holder.position;
        // Halfway through, at 0.2 s, the holder is still more than a unit from its target; by 0.5
        // s it has arrived, with R2's size 6 and blue ambient light applied.
        new RoomTransitionAction { toRoom = f.R2 }.DoAction(0);
        EngineHost.Run(0.2f);
        Assert.True(f.Move.IsMoving);
        Assert.True((start + Offset - f.Holder.position).magnitude > 1);
        EngineHost.Run(0.3f);
        Assert.False(f.Move.IsMoving);
        Near(start + Offset, f.Holder.position);
        Assert.False(f.R1.gameObject.activeSelf);
        Assert.True(f.R2.gameObject.activeSelf);
        Assert.Equal(6f, f.Camera.orthographicSize);
        Assert.True(Color.blue == RenderSettings.ambientLight);
        RoomFixture.AssertWalls(f.R2, 0, 1);
        // The transition also logs a "RoomTransition" analytics event whose "to_room" is the
        // target room's name.
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "RoomTransition" && e["to_room"] == "Room2");
    }

    [Fact]
    public void ChangeRoom_FromCloseupReturnsIntoNewRoomAtItsZoom()
    {
        var f = new RoomFixture(r =>
        {
            r.AddCloseup();
            (r.R1.useCustomZoom, r.R1.orthoSize, r.R1.orthoLimits, r.R2.useCustomZoom) = (true, 6, new Vector2(5, 9), false);
        });
        var start = f.Cam.position;
        RoomFixture.TapOn(f.View);
        EngineHost.Run(0.5f);
        new RoomTransitionAction { toRoom = f.R2 }.DoAction(0);
        EngineHost.Run(0.5f);
        Assert.False(f.Closeup.IsCloseup);
        Near(start + Offset, f.Cam.position);
        Assert.Same(f.Holder, f.Cam.parent);
        Assert.Equal(4f, f.Camera.orthographicSize);
        Assert.True(f.R2.gameObject.activeSelf);
        f.Menu.OnZoom(100f);
        Assert.Equal(7f, f.Camera.orthographicSize);
    }

    [Fact]
    public void RoomNavigator_MoveGoesEitherWayBetweenItsRooms()
    {
        var f = new RoomFixture(nav: true, view: false);
        var door = new GameObject("Door").AddComponent<RoomNavigationData>();
        door.roomFrom = f.R1;
        door.roomTo = f.R2;
        var other = new GameObject("Other").AddComponent<RoomNavigationData>();
        other.roomFrom = other.roomTo = f.R1;
        var state = new RoomTrasitionState { roomTransition = door };
        var start = f.Holder.position;
        // Two calls in the same frame move once, to R2, not there and back.
        state.Transition();
        state.Transition();
        EngineHost.Run(0.5f);
        Near(start + Offset, f.Holder.position);
        Assert.False(f.R1.gameObject.activeSelf);
        Assert.True(f.R2.gameObject.activeSelf);
        // A link from R1 to R1 leaves the holder where it is while R2 is active.
        new RoomTrasitionState { roomTransition = other }.Transition();
        EngineHost.Run(0.5f);
        Near(start + Offset, f.Holder.position);
        // Called again from R2, the same door link leads back to R1, so a link works in either
        // direction.
        state.Transition();
        EngineHost.Run(0.5f);
        Near(start, f.Holder.position);
        Assert.True(f.R1.gameObject.activeSelf);
    }

    // Refusals of RoomViewManager
    [Fact]
    public void ViewManager_RefusesWhileMoving()
    {
        var f = new RoomFixture(r => r.AddCloseup());
        // The transition is still under way, so every later call in this test is expected to be
        // refused, leaving camera, size, rotation, closeup and rooms unchanged.
        f.V.Transition(f.R2);
        var cam = f.Cam.localPosition;
        var size = f.Camera.orthographicSize;
        f.V.Pan(new Vector3(100, 0));
        f.V.Zoom(0.5f);
        f.Menu.RotateRoom(true);
        f.V.CloseUpView(f.View);
        f.V.Transition(f.R1);
        Assert.True(cam == f.Cam.localPosition);
        Assert.Equal(size, f.Camera.orthographicSize);
        Assert.False(f.Rot.IsRotating);
        Assert.False(f.Closeup.IsCloseup);
        Assert.False(f.R1.gameObject.activeSelf);
    }

    [Fact]
    public void ViewManager_RefusesWhileRotating()
    {
        var f = new RoomFixture(r => r.AddCloseup());
        // One frame into a rotation, zoom, closeup and transition are all refused.
        f.V.Rotate(true);
        EngineHost.Frame();
        var size = f.Camera.orthographicSize;
        f.V.Zoom(0.5f);
        f.V.CloseUpView(f.View);
        f.V.Transition(f.R2);
        Assert.Equal(size, f.Camera.orthographicSize);
        Assert.False(f.Closeup.IsCloseup);
        Assert.False(f.R2.gameObject.activeSelf);
    }

    [Fact]
    public void ViewManager_RefusesInCloseupAndSwipeChangesCamera()
    {
        var f = new RoomFixture(r => r.AddCloseup());
        var start = f.Cam.position;
        var holder = f.Holder.position;
        RoomFixture.TapOn(f.View);
        EngineHost.Run(0.5f);
        var cam = f.Cam.position;
        // While in closeup, panning is refused, and a swipe moves the closeup camera to the right
        // side instead of turning the room.
        f.V.Pan(new Vector3(100, 0));
        Assert.True(cam == f.Cam.position);
        RoomFixture.Swipe(true);
        Assert.False(f.Rot.IsRotating);
        EngineHost.Run(0.5f);
        Near(f.View.closeupCameraRight.transform.position, f.Cam.position);
        // Zoom with 2 ends the closeup; Rotate during the return is refused, so the camera and
        // holder end at their starts with rotation 0.
        f.V.Zoom(2f);
        f.V.Rotate(true);
        Assert.False(f.Rot.IsRotating);
        EngineHost.Run(0.5f);
        Near(start, f.Cam.position);
        Near(holder, f.Holder.position);
        Assert.Equal(0, f.Rot.CurRotation);
        // After entering the closeup again, a swipe still reaches the right camera, so the earlier
        // exit left no stale state behind.
        RoomFixture.TapOn(f.View);
        EngineHost.Run(0.5f);
        RoomFixture.Swipe(true);
        EngineHost.Run(0.5f);
        Near(f.View.closeupCameraRight.transform.position, f.Cam.position);
    }

    [Fact]
    public void Inventory_PickUpShowsItemAndSlotClickSelects()
    {
        var key = RoomFixture.Item("Key");
        GameObject box = null;
        var f = new RoomFixture(r =>
        {
            box = r.Box("Key", new Vector3(1.5f, 0.5f, 1.5f));
            var pick = box.AddComponent<PickUpItem>();
            pick.item = key;
            pick.pickPoint = box.transform;
        });
        // Picking up hides the box, fills slot 0 with the key sprite and leaves slot 1 empty.
        RoomFixture.TapOn(box.transform);
        Assert.False(box.activeSelf);
        Assert.True(f.Icon(0).enabled);
        Assert.Same(key.sprite, f.Icon(0).sprite);
        Assert.False(f.Icon(1).enabled);
        // The pickup display is a root object; it rises above 0.6 within 0.25 s and is hidden by
        // 0.85 s.
        var shown = SceneManager.GetActiveScene().GetRootGameObjects().Single(g => g.name == "PickUpDisplay(Clone)");
        Assert.True(shown.activeSelf);
        EngineHost.Run(0.25f);
        Assert.True(shown.transform.position.y > 0.6f);
        EngineHost.Run(0.6f);
        Assert.False(shown.activeSelf);
        f.Slots.InventoryItemClick(0);
        Assert.Same(key, f.Inv.CurrentItem);
        Assert.True(Color.green == f.Border(0).color);
    }

    [Fact]
    public void Inventory_CountsShardsAndGivesEachItemOnce()
    {
        var f = new RoomFixture();
        var shard = ScriptableObject.CreateInstance<ShardItem>();
        var give = new GiveItemAction { Item = shard, pickUpPoint = f.R1.transform };
        // The same action given twice counts the shard once, and a new action counts it again, so
        // the shard count reads 2.
        give.DoAction(0);
        give.DoAction(0);
        new GiveItemAction { Item = shard, pickUpPoint = f.R1.transform }.DoAction(0);
        var state = new GiveItemState { item = RoomFixture.Item("Key"), pickUpPoint = f.R1.transform };
        // Giving the key twice fills only slot 0, and shards take no slot, since slot 0 holds the
        // key sprite.
        state.Transition();
        state.Transition();
        Assert.Equal("2", f.Shards.text);
        Assert.Same(state.item.sprite, f.Icon(0).sprite);
        Assert.False(f.Icon(1).enabled);
    }

    [Fact]
    public void Inventory_SlotClickSelectsOtherOrDeselects()
    {
        var f = new RoomFixture();
        var coin = RoomFixture.Item("Coin");
        f.Inv.AddToInventory(RoomFixture.Item("Key"), Vector3.zero, Quaternion.identity);
        f.Inv.AddToInventory(coin, Vector3.zero, Quaternion.identity);
        // Selecting slot 1 after slot 0 moves the green border and turns slot 0's back to black.
        f.Slots.InventoryItemClick(0);
        f.Slots.InventoryItemClick(1);
        Assert.Same(coin, f.Inv.CurrentItem);
        Assert.True(Color.black == f.Border(0).color);
        Assert.True(Color.green == f.Border(1).color);
        // Clicking an empty slot keeps the current selection; clicking the selected slot again
        // clears it.
        f.Slots.InventoryItemClick(3);
        Assert.Same(coin, f.Inv.CurrentItem);
        f.Slots.InventoryItemClick(1);
        Assert.Null(f.Inv.CurrentItem);
        Assert.True(Color.black == f.Border(1).color);
    }

    [Fact]
    public void ItemUser_ActsOnlyWithItsItemSelectedInItsMode()
    {
        var f = new RoomFixture();
        var user = new GameObject("Lock").AddComponent<ItemUser>();
        user.item = RoomFixture.Item("Key");
        user.gameObjectToEnable = new GameObject("Open");
        user.gameObjectToEnable.SetActive(false);
        user.colliderToEnable = new GameObject("Hole").AddComponent<BoxCollider>();
        user.colliderToEnable.enabled = false;
        f.Inv.AddToInventory(user.item, Vector3.zero, Quaternion.identity);
        // This first tap comes before the key is selected, and the next comes in closeup-tapable
        // mode, so the object must still be inactive after both.
        user.Tap();
        f.Slots.InventoryItemClick(0);
        user.isCloseupTapable = true;
        user.Tap();
        Assert.False(user.gameObjectToEnable.activeSelf);
        user.isCloseupTapable = false;
        // With the key selected and the mode matching, the tap enables the object and collider and
        // uses up the item, clearing the selection and emptying slot 0.
        user.Tap();
        Assert.True(user.gameObjectToEnable.activeSelf);
        Assert.True(user.colliderToEnable.enabled);
        Assert.Null(f.Inv.CurrentItem);
        Assert.False(f.Icon(0).enabled);
    }
}
