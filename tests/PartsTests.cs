/*
 * Exercises tap-driven room parts and a few standalone components: the tap sequencer and its
 * reactions, a keypad, a timer display, a framerate monitor, timeline and move taps, room lights
 * and start-up helpers. Scene tests load the room fixture with Build, place objects with Thing,
 * tap them by screen position with TapOn and advance simulated time with Run before asserting. The
 * other tests only Reset the engine host and drive one component by frames.
 */
using System;
using System.IO;
using TMPro;
using Unity.Cloud.UserReporting.Plugin;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;
using static Helpers;
using static RoomFixture;
using static UnityEngine.EngineHost;

public class PartsTests
{
    [Fact]
    public void TapSequencerRunsReactionsByTapCount()
    {
        Build();
        // Only the chest gets a collider from Thing, so every TapOn lands on it; lid, gem and coin
        // are plain objects the reactions act on.
        var (chest, lid, gem, coin) = (Thing("Chest", 0), new GameObject("Lid").transform, new GameObject("Gem"), new GameObject("Coin"));
        gem.SetActive(false);
        // This single material is the one the fade reaction replaces; materials[0] is checked
        // after the second tap.
        chest.AddComponent<MeshRenderer>().materials = new[] { new Material() };
        chest.AddComponent<TapSequencer>();
        // Reactions left at their default tap index run on the first tap; this reversable move is
        // expected to go up on tap one and back down on tap two.
        var move = chest.AddComponent<ReactMove>();
        (move.isReversable, move.moveObject, move.moveVector, move.duration) = (true, lid, Vector3.up, 0.2f);
        var enable = chest.AddComponent<ReactEnable>();
        (enable.tapIndex, enable.objectToEnable) = (1, gem);
        var fade = chest.AddComponent<ReactMakeTranparent>();
        var glass = new Material();
        (fade.tapIndex, fade.transpMaterial, fade.duration) = (1, glass, 0.2f);
        var pick = chest.AddComponent<ReactPickUp>();
        (pick.itemObject, pick.item) = (coin, Item("Coin"));
        var travel = chest.AddComponent<ReactSwitchRoom>();
        (travel.tapIndex, travel.roomTransition) = (2, F.Door);
        TapOn(chest.transform);
        // 0.3 s outlasts the 0.2 s move and fade, so position and alpha have reached their end
        // values.
        Run(0.3f);
        Assert.Equal(Vector3.up, lid.localPosition);
        Assert.False(coin.activeSelf);
        F.Inv.SelectItem(0);
        Assert.Same(pick.item, F.Inv.CurrentItem);
        TapOn(chest.transform);
        Run(0.3f);
        Assert.Equal(Vector3.zero, lid.localPosition);
        Assert.True(gem.activeSelf);
        // With the next two asserts this expects the renderer to hold the fade reaction's material
        // faded to alpha 0, while the assigned glass material stays white, so the faded material
        // is not glass itself.
        Assert.Same(fade.transpMaterial, chest.GetComponent<MeshRenderer>().materials[0]);
        Assert.Equal(0f, fade.transpMaterial.color.a);
        Assert.True(glass.color == Color.white);
        TapOn(chest.transform);
        Assert.True(F.R2.gameObject.activeSelf);
    }

    [Fact]
    public void TapSequencer_CyclesOverReactionsOrCountsOnWithoutCircling()
    {
        Build();
        var shown = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        var circling = Thing("Circling", -3).AddComponent<TapSequencer>();
        var counting = Thing("Counting", 3).AddComponent<TapSequencer>();
        counting.circleTaps = false;
        for (int i = 0; i < 3; i++)
        {
            var react = (i < 2 ? circling : counting).gameObject.AddComponent<ReactEnable>();
            (react.objectToEnable, react.setTo, react.isReversable) = (shown[i], false, true);
        }
        for (int i = 0; i < 3; i++)
        {
            TapOn(circling);
            TapOn(counting);
        }
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(shown, s => s.activeSelf));
    }

    [Fact]
    public void KeypadShowsWrongOrRightCodeWithinItsLengthAndResets()
    {
        Reset();
        var pad = new GameObject("Keypad").AddComponent<KeypadObject>();
        pad.display = pad.gameObject.AddComponent<TextMeshProUGUI>();
        pad.Code = "123";
        Frame();
        // Four digits against a three-digit code: the display keeps 124, so the 5 past the code's
        // length is dropped.
        Array.ForEach(new[] { 1, 2, 4, 5 }, pad.OnNumberClick);
        Assert.Equal("124", pad.display.text);
        pad.Enter();
        Assert.Equal("NOPE!", pad.display.text);
        pad.Reset();
        Assert.Equal("", pad.display.text);
        Array.ForEach(new[] { 1, 2, 3 }, pad.OnNumberClick);
        pad.Enter();
        Assert.Equal("YEES!", pad.display.text);
    }

    [Fact]
    public void TimerDisplayCountsMinutesAndSeconds()
    {
        Reset();
        var text = new GameObject("Timer", typeof(TextMeshProUGUI), typeof(TimerDisplay)).GetComponent<TextMeshProUGUI>();
        // 74.5 s in 0.125 s frames is 596 frames; the expected 01:15 shows the half second raises
        // the count to 15 instead of being cut to 14.
        Run(74.5f, 0.125f);
        Assert.Equal("01:15", text.text);
    }

    [Fact]
    public void FramerateMonitorReportsLongSlowSpellOnly()
    {
        Reset();
        new GameObject("Monitor", typeof(FramerateMonitor));
        Run(20f, 1f / 30f);
        // Ten frames a second is the slow rate; the single Frame between the two 8 s spells is
        // expected to break the spell, since 16 s of slow frames report nothing while 8 s plus the
        // later 2.5 s gives exactly one report.
        Run(8f, 0.1f);
        Frame();
        Run(8f, 0.1f);
        Assert.Null(UnityUserReporting.CurrentClient);
        Run(2.5f, 0.1f);
        Assert.Single(UnityUserReporting.CurrentClient.Reports);
    }

    [Fact]
    public void TapsPlayTimelinesAndMoveObjects()
    {
        Build();
        var clips = new[] { ScriptableObject.CreateInstance<PlayableAsset>(), ScriptableObject.CreateInstance<PlayableAsset>() };
        var lid = Thing("Lid", -3).AddComponent<Tapable>();
        var lidTimeline = lid.gameObject.AddComponent<PlayableDirector>();
        (lid.toOnState, lid.toOffState) = (clips[0], clips[1]);
        var radio = Thing("Radio", 0).AddComponent<PlayableDirector>();
        radio.playableAsset = clips[0];
        radio.gameObject.AddComponent<TapablePlay>();
        var drawer = Thing("Drawer", 3).AddComponent<MoveOnTap>();
        (drawer.moveObject, drawer.moveVector, drawer.duration) = (new GameObject("Front").transform, Vector3.up, 0.2f);
        // The second tap comes before any time passes and is expected to be ignored: three taps
        // play only the two clips, on then off.
        TapOn(lid);
        TapOn(lid);
        Run(0.5f);
        TapOn(lid);
        Assert.Equal(clips, lidTimeline.Played);
        TapOn(radio);
        Assert.Equal(new[] { clips[0] }, radio.Played);
        TapOn(drawer);
        Run(0.3f);
        Assert.Equal(Vector3.up, drawer.moveObject.localPosition);
        TapOn(drawer);
        Run(0.3f);
        Assert.Equal(Vector3.zero, drawer.moveObject.localPosition);
    }

    [Fact]
    public void RoomLightsUseCustomOrDefaultColours()
    {
        Build();
        F.R1.SetLightOffState();
        Assert.Equal(Color.gray, RenderSettings.ambientLight);
        (F.R1.customLightOnState, F.R1.stateOnLight) = (true, Color.red);
        F.R1.SetLightOnState();
        Assert.Equal(Color.red, RenderSettings.ambientLight);
        // Room 2 has a custom blue light from the fixture; clearing the flag makes its entry use
        // the default on colour.
        F.R2.customLightOnState = false;
        F.V.Transition(F.R2);
        Assert.Equal(F.L.defaultOnColor, RenderSettings.ambientLight);
    }

    [Fact]
    public void SmallPartsEnableHideAndFlip()
    {
        Reset();
        var target = new GameObject("Target");
        target.SetActive(false);
        var parts = new GameObject("Parts", typeof(Brarilia.HideGameObject));
        parts.AddComponent<EnableOnStart>().targetArr = new[] { target };
        parts.AddComponent<StateOnOff>().startState = true;
        // Flags are cleared and the object toggled, so the flags seen next are set when
        // HideGameObject is enabled again.
        parts.hideFlags = HideFlags.None;
        parts.SetActive(false);
        parts.SetActive(true);
        Assert.Equal(HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.NotEditable, parts.hideFlags);
        Frame();
        Assert.True(target.activeSelf);
        var (log, error, flip) = (new StringWriter(), Console.Error, parts.GetComponent<StateOnOff>());
        // With UNITY_LOG set, the log text is expected on Console.Error, captured in log; both are
        // restored before asserting so later tests log as before.
        Environment.SetEnvironmentVariable("UNITY_LOG", "1");
        Console.SetError(log);
        flip.Transition();
        flip.Transition();
        Console.SetError(error);
        Environment.SetEnvironmentVariable("UNITY_LOG", null);
        // Two Transitions from start state true log the change to False, then back to True.
        Assert.Matches("to False\\s+State changed to True", log.ToString());
    }
}
