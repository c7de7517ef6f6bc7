/*
 * Drives the state machines through taps, direct calls and simulated time: StatefulObject and
 * Stateful with Any transitions, conditional transitions, puzzle observers, the older
 * StatefulObjectOld machines with their entry states, and ShowConditional. Most tests build the
 * room fixture with Helpers, make Off/On stateful objects or Start/Rotatated old ones, then tap
 * them and Run before asserting on CurrentState, Mark recordings, audio one-shots, timelines or
 * analytics events. Objects a test needs in the scene from the start are made inside the Build
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsaza;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Calsaza.State;
using static ShowConditional;
using static Helpers;
using static RoomFixture;
using static StateNames;
using static UnityEngine.EngineHost;

public class StateTests
{
    [Fact]
    public void TapStepsStatefulObjectThroughTimedTransitions()
    {
        Build();
        var lid = new GameObject("Lid").transform;
        var director = lid.gameObject.AddComponent<PlayableDirector>();
        var timeline = ScriptableObject.CreateInstance<PlayableAsset>();
        // The open state moves the lid to Vector3.up over the second half of the transition, as
        // the asserts below show.
        var open = Make<MultiVariableState>(("State", On), ("stateVariables", new List<IStateVariable>
            { new PositionStateVariable { target = lid, position = Vector3.up, timing = new Vector2(0.5f, 1) } }));
        // On one tap from Off all three transitions are expected to run: Off to Any shows the
        // text, Off to On plays the sound and Any to On plays the timeline.
        var door = Stateful("Door", 0,
            Sim(Off, Any, 1f, new TextShowAction { LocaliseStr = "Nope" }),
            Sim(Off, On, 2f, new PlaySoundAction { sound = Sound.Tap, timing = new Vector2(0.5f, 1) }),
            Sim(Any, On, 1f, new TimelineAction { target = director, playableAsset = timeline }));
        door.stateList[1] = open;
        TapOn(door);
        Assert.Equal(On, door.CurrentState);
        Assert.Equal("Nope!", F.Message.text);
        Assert.Equal(new[] { timeline }, director.Played);
        // Timing (0.5, 1) delays the sound within the 2 s transition: none at the tap, one by 1.1
        // s.
        Assert.Empty(F.Audio.PlayedOneShots);
        Assert.Contains(FirebaseAnalytics.Events, e => e.Name == "StatefulTransition" && e["name"] == "Door" && e["to_state"] == "On");
        Run(1.1f);
        Assert.Single(F.Audio.PlayedOneShots);
        // The lid, also timed (0.5, 1), has only begun moving at 1.1 s and is at up by 2.1 s.
        Assert.InRange(lid.localPosition.y, 0.01f, 0.5f);
        Run(1);
        Assert.Equal(Vector3.up, lid.localPosition);
    }

    [Fact]
    public void Stateful_FilesAnyTransitionsAndThrowsWithNoWayOut()
    {
        Reset();
        Mark step = new(), enterOff = new(), leaveOn = new();
        // Off to On records 1; from On, the On-to-Any and Any-to-Off actions record 3 and 2 as the
        // state moves to Off.
        var s = new Stateful(OffOn(), new List<ITransition> { Sim(Off, On, 1f, step), Sim(Any, Off, 2f, enterOff), Sim(On, Any, 3f, leaveOn), Step(On, Off) }, Off);
        s.Transition();
        Assert.Equal(new[] { 1f }, step.Got);
        s.Transition();
        // Each Mark holds exactly one entry, so neither Any transition ran on the Off-to-On step.
        Assert.Equal(new[] { 3f, 2f }, leaveOn.Got.Concat(enterOff.Got));
        s = new Stateful(OffOn(), new List<ITransition> { Step(Off, On) }, Off);
        s.Transition();
        // The second machine has no transition out of On, so a second Transition throws.
        Assert.Throws<NullReferenceException>(() => s.Transition());
    }

    [Fact]
    public void ConditionalTransitions_BranchOnTargetStateOrSelectedItem()
    {
        Build();
        var key = Item("Key");
        var m = new[] { new Mark(), new Mark(), new Mark(), new Mark() };
        // Each conditional goes Off to On in 2 s on true, running m[i], and stays Off in 1 s on
        // false, running m[i + 1].
        T Cond<T>(int i, params (string, object)[] test) where T : new() => Make<T>(test.Concat(new (string, object)[] { ("From", Off), ("ToIfTrue", On),
            ("ToIfFalse", Off), ("durationIfTrue", 2f), ("durationIfFalse", 1f), ("actionsTrue", new List<ITransitionAction> { m[i] }),
            ("actionsFalse", new List<ITransitionAction> { m[i + 1] }) }).ToArray());
        var lever = Stateful("Lever", -3);
        var gate = Stateful("Gate", 3, Cond<StateConditionalTransition>(0, ("target", lever), ("targetState", On)));
        var door = Stateful("Door", 0, Cond<ItemConditionalTransition>(2, ("item", key)));
        Inventory.Instance.AddToInventory(key, Vector3.zero, Quaternion.identity);
        // Before the lever is On or the key selected both taps take the false branch, afterwards
        // the true one, so the marks read 2, 1, 2, 1.
        TapOn(gate);
        TapOn(door);
        lever.Transition();
        Inventory.Instance.SelectItem(0);
        TapOn(gate);
        TapOn(door);
        Assert.Equal(new[] { On, On }, new[] { gate.CurrentState, door.CurrentState });
        Assert.Equal(new[] { 2f, 1f, 2f, 1f }, m.Select(x => x.Got.Single()));
        // The door's true branch is expected to leave no item selected.
        Assert.Null(Inventory.Instance.CurrentItem);
    }

    [Fact]
    public void StatefulObject_RefusesTapWhenIgnoredOrOutsideItsCameraMode()
    {
        Build();
        var (ignored, near) = (Stateful("Ignored", -3), Stateful("Near", 3));
        (ignored.ignoreTap, near.isCloseupTapable) = (true, true);
        // Neither tap is expected to change state: one object ignores taps, the other is expected
        // to refuse them outside close-up, and no close-up has been entered.
        TapOn(ignored);
        TapOn(near);
        Assert.Equal(new[] { Off, Off }, new[] { ignored.CurrentState, near.CurrentState });
    }

    [Fact]
    public void PuzzlesStepTargetsOnceWhenRightAndResetWrongOrder()
    {
        StatefulObject a = null, b = null, lamp = null, door = null;
        StateObserver watch = null;
        Build(() =>
        {
            (a, b, lamp, door) = (Stateful("A", -3), Stateful("B", 3), Stateful("Lamp", 6), Stateful("Door", -6));
            // A wrong order resets after waitToReset 0.5 s; the right order, a then b, steps door
            // to On and runs the completion sound.
            var order = F.R1.gameObject.AddComponent<OrderObserver>();
            (order.desiredState, order.resetState, order.waitToReset) = (On, Off, 0.5f);
            (order.desiredStatefulOrder, order.targets) = (new[] { a, b }, new[] { door });
            order.onCompleteActions = Sim(Any, Any, 1f, new PlaySoundAction { sound = Sound.Tap });
            watch = Thing("Watch", 9).AddComponent<StateObserver>();
            watch.statefulObjArr = new[] { a, b, door }.Select(o => new ObjectState { obj = o, stateName = On }).ToArray();
            watch.targets = new[] { lamp };
        });
        watch.gameObject.SetActive(false);
        // B alone is the wrong order: still On at 0.4 s, reset to Off by 0.6 s.
        TapOn(b);
        Run(0.4f);
        Assert.Equal(On, b.CurrentState);
        Run(0.2f);
        Assert.Equal(Off, b.CurrentState);
        watch.gameObject.SetActive(true);
        TapOn(a);
        TapOn(b);
        Assert.Equal(On, door.CurrentState);
        Assert.Single(F.Audio.PlayedOneShots);
        // One frame later the watcher sees a, b and door all On and steps the lamp.
        Frame();
        Assert.Equal(On, lamp.CurrentState);
        // A full second later a is still On, so a right order is not reset.
        Run(1f);
        Assert.Equal(On, a.CurrentState);
    }

    [Fact]
    public void OldStatefulObjectStepsOnTapWithItsSounds()
    {
        StatefulObjectOld chest = null;
        GameObject lamp = null;
        Build(() =>
        {
            lamp = new GameObject("Lamp");
            lamp.SetActive(false);
            // Entering Start disables the lamp and entering Rotatated enables it, as the asserts
            // after each tap show.
            chest = Old("Chest", 0, new GameObjectEnableState { target = lamp }, new GameObjectEnableState { target = lamp, isEnable = true }, Sound.Tap);
            SetField(chest.gameObject.AddComponent<TransitionSound>(), "transitions",
                new List<SoundTransition> { new SoundTransition { fromState = Start, toState = Rotatated, sound = Sound.Tap } });
        }, view: false);
        TapOn(chest);
        Assert.Equal(Rotatated, chest.CurrentState);
        Assert.True(lamp.activeSelf);
        chest.Transition(Rotatated);
        TapOn(chest);
        Assert.False(lamp.activeSelf);
        chest.Transition(Start);
        // Three Tap one-shots are expected over the two taps and two direct Transition calls.
        Assert.Equal(3, F.Audio.PlayedOneShots.Count);
    }

    [Fact]
    public void OldStates_ApplyTheirChangesOnEntry()
    {
        StatefulObjectOld chest = null, other = null;
        // Entering Start loads the scene at index 1; the navigator fixture registers only
        // RoomScene, so Next, added below, is expected at that index.
        Build(() => (chest, other) = (Old("Chest", 0, new LoadLevelState { sceneIndex = 1 }), Old("Other", 3)));
        AddScene("Next", () => { });
        var key = Item("Key");
        var a = new GameObject("A");
        var (mesh, image, director, box) = (a.AddComponent<MeshRenderer>(), a.AddComponent<Image>(), a.AddComponent<PlayableDirector>(), a.AddComponent<BoxCollider>());
        var b = new GameObject("B").transform;
        Material material = new();
        Sprite sprite = new();
        var timeline = ScriptableObject.CreateInstance<PlayableAsset>();
        // Entering Rotatated applies every state in the array; Run(0.6) outlasts their 0.5 s
        // durations.
        chest.objectStates[1].state = new MultiState
        {
            stateArr = new IStateTransition[]
            {
                new PositionState { target = a.transform, position = new Vector3(1, 2, 3), duration = 0.5f },
                new RotationState { target = a.transform, rotation = new Vector3(0, 90, 0), duration = 0.5f },
                new PositionAxisState { target = b, axis = AxisMove.X | AxisMove.Y, position = 4f, duration = 0.5f },
                new MaterialState { target = mesh, material = material },
                new SpriteState { target = image, sprite = sprite },
                new SpriteColorState { target = image, color = Color.red },
                new GameObjectEnableState { target = b.gameObject },
                new ColliderEnableState { target = box },
                new IgnoreTapState { target = other, ignoreTap = true },
                new TimelineState { target = director, playableAsset = timeline },
                new SoundState { sound = Sound.Tap, volumeScale = 0.5f },
                new GiveItemState { item = key, pickUpPoint = b },
                new RoomTrasitionState { roomTransition = F.Door },
            }
        };
        chest.Tap();
        Run(0.6f);
        Assert.Equal(new Vector3(1, 2, 3), a.transform.localPosition);
        Assert.Equal(90f, a.transform.localEulerAngles.y, 2);
        Assert.Equal(new Vector3(4, 0, 0), b.localPosition);
        Assert.Same(material, mesh.sharedMaterial);
        Assert.Same(sprite, image.sprite);
        Assert.Equal(Color.red, image.color);
        // The enable and collider states with their defaults turn b and the box off, and the room
        // transition shows room 2.
        Assert.True(!b.gameObject.activeSelf && !box.enabled && other.ignoreTap && F.R2.gameObject.activeSelf);
        Assert.Equal(new[] { timeline }, director.Played);
        Assert.Equal(new[] { (F.Clip, 0.5f) }, F.Audio.PlayedOneShots);
        Inventory.Instance.SelectItem(0);
        Assert.Same(key, Inventory.Instance.CurrentItem);
        // The second tap returns to Start, whose scene load takes effect after a frame.
        chest.Tap();
        Frame();
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OldMachines_ConditionalBranchesAndMissingStateOrTarget()
    {
        StatefulObjectOld source = null;
        ConditionalStatefulObject chest = null;
        Build(() =>
        {
            source = Old("Source", -3);
            chest = Thing("Chest", 3).AddComponent<ConditionalStatefulObject>();
            (chest.sourceOfState, chest.trueState) = (source, Rotatated);
            chest.objectStates = new[] { new StateConditionalStruct { NextIfTrueState = Rotatated, state = new EmptyState() },
                new StateConditionalStruct { ThisState = Rotatated, state = new EmptyState() } };
        });
        // With the source still at Start the condition fails and the chest stays at Start.
        chest.Tap();
        Assert.Equal(Start, chest.CurrentState);
        source.Tap();
        chest.Tap();
        Assert.Equal(Rotatated, chest.CurrentState);
        // Only the Start entry remains while the source sits in Rotatated, so Transition throws
        // ArgumentException.
        source.objectStates = source.objectStates.Take(1).ToArray();
        Assert.Throws<ArgumentException>(() => source.Transition());
        var (enable, multi) = (new GameObjectEnableState(), new MultiState());
        // A MultiState counts as missing a target when empty or when one of its states lacks one;
        // EmptyState needs none.
        Assert.True(multi.IsMissingTarget());
        multi.stateArr = new IStateTransition[] { new EmptyState(), enable };
        Assert.True(multi.IsMissingTarget());
        enable.target = chest.gameObject;
        Assert.False(multi.IsMissingTarget());
    }

    [Fact]
    public void ShowConditional_ShowsWhenAllOrAnyConditionHolds()
    {
        StatefulObjectOld a = null, b = null;
        var shows = new ShowConditional[2];
        Build(() =>
        {
            (a, b) = (Old("A", -3), Old("B", 3));
            for (int i = 0; i < 2; i++)
            {
                // Show 0 needs all conditions true, show 1 any one of them.
                shows[i] = new GameObject("Show").AddComponent<ShowConditional>();
                (shows[i].allTrueToShow, shows[i].target) = (i == 0, new GameObject("Shown"));
                shows[i].showConditions = new[] { a, b }.Select(o => (IShowCondition)new StatefulObjectCondition
                    { statefulObject = o, state = Rotatated }).ToList();
            }
        });
        a.Tap();
        Assert.Equal(new[] { false, true }, shows.Select(s => s.target.activeSelf));
        b.Tap();
        Assert.True(shows[0].target.activeSelf);
    }

    [Fact]
    public void ShowConditional_OrientationShowsSideInTheTwoViewsFacingIt()
    {
        Build();
        var (topLeft, bottomLeft) = (new OrientationCondition { showOnOrientation = Sides.TopLeft },
            new OrientationCondition { showOnOrientation = Sides.BottomLeft });
        var seen = new List<string>();
        // The loop samples first, then rotates and runs 1 s, more than the 0.5 s turn, so seen
        // holds views 0 to 3 in order.
        for (int view = 0; view < 4; view++, F.Nav.Rotate(true), Run(1f))
            seen.Add($"{topLeft.IsTrue()} {bottomLeft.IsTrue()}");
        // TopLeft shows in views 0 and 3, BottomLeft in views 2 and 3.
        Assert.Equal(new[] { "True False", "False False", "False True", "True True" }, seen);
    }
}
