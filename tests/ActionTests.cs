/*
 * Drives the game's actions and scene flow through simulated frames: each test calls Build,
 * attaches actions to a transition made with Stateful and Sim, fires it with TapOn or Transition,
 * then advances time with Frame or Run and asserts on what changed. Scene loads are queued and
 * only take effect on a later frame, so every check of Scene comes after a Frame or Run.
 */
using System.Linq;
using Calsaza;
using I2.Loc;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;
using static Calsaza.State;
using static Helpers;
using static RoomFixture;
using static UnityEngine.EngineHost;

public class ActionTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TextItemTimelineSoundAndTapActions()
    {
        Build();
        var key = Item("Key");
        var director = new GameObject("Director").AddComponent<PlayableDirector>();
        var timeline = ScriptableObject.CreateInstance<PlayableAsset>();
        var lamp = Stateful("Lamp", 3);
        var box = Stateful("Box", 0, Sim(Off, On, 2f, new TextShowAction { LocaliseStr = "DoorIsClosed" },
            new GiveItemAction { Item = key, pickUpPoint = F.R1.transform }, new TimelineAction { target = director, playableAsset = timeline },
            new PlaySoundAction { sound = Sound.Tap }, new TapAction { targets = new IStateful[] { lamp } }));
        TapOn(box);
        Assert.Equal(ScriptLocalization.DoorIsClosed, F.Message.text);
        Assert.Equal(new[] { timeline }, director.Played);
        Assert.Single(F.Audio.PlayedOneShots);
        Assert.Equal(On, lamp.CurrentState);
        Inventory.Instance.SelectItem(0);
        Assert.Same(key, Inventory.Instance.CurrentItem);
        // The panel must still be up at 1.9 s and down by 2.1 s, which brackets the 2f passed to
        // Sim.
        Run(1.9f);
        Assert.True(F.Panel.activeSelf);
        Run(0.2f);
        Assert.False(F.Panel.activeSelf);
    }

    [Fact]
    public void ForceExplosionAndShakeActions()
    {
        Build();
        var pile = new GameObject("Pile").transform;
        var bodies = new[] { "Piece", "Piece", "Body" }.Select(n => new GameObject(n).AddComponent<Rigidbody>()).ToArray();
        // All three bodies start kinematic; the two Pieces go under the pile that the explosion
        // targets, while Body stays at the root for the direct force.
        foreach (var r in bodies)
            (r.isKinematic, r.transform.parent) = (true, r.name == "Body" ? null : pile);
        var shaken = new GameObject("Shaken").transform;
        var box = Stateful("Box", 0, Sim(Off, On, 1f, new AddForceAction { target = bodies[2], force = new Vector3(0, 150, 0) },
            new ExplosionAction { target = pile, minForce = new Vector3(0, 50, 0), maxForce = new Vector3(0, 100, 0) },
            new ShakeAction { target = shaken }));
        Frame();
        box.Transition();
        // Takes the largest offset over 30 frames, since a single frame could catch the shake
        // passing near the origin.
        Assert.True(Enumerable.Range(0, 30).Max(i => { Frame(); return shaken.position.magnitude; }) > 0.1f);
        Run(0.6f);
        Assert.Equal(Vector3.zero, shaken.position);
        Assert.Equal(3f, bodies[2].velocity.y, 4);
        // A force of 150 gave a velocity of 3, so the explosion's 50 to 100 range should give 1 to
        // 2 by the same ratio.
        Assert.All(bodies.Take(2), r => Assert.InRange(r.velocity.y, 1, 2));
    }

    [Fact]
    public void RoomTransitionLightAndLevelFinishActions()
    {
        Build(() => F.Holder.position = new Vector3(0, 0, -10));
        AddScene("EndOfDemoScene", () => { });
        (F.R2.customLightOnState, F.R2.customLightOffState, F.R2.stateOffLight) = (false, true, Color.blue);
        var box = Stateful("Box", 0, Sim(Off, On, 1f, new RoomTransitionAction { toRoom = F.R2 }, new RoomLight { target = F.R2 }),
            Sim(On, Off, 0f, new LevelFinish()));
        Frame();
        box.Transition();
        Assert.True(F.R2.gameObject.activeSelf);
        Assert.Equal(Color.blue, RenderSettings.ambientLight);
        Run(0.6f);
        // The z of -10 set during Build survives the room move; only x changes, to 20.
        Assert.Equal(new Vector3(20, 0, -10), F.Holder.position);
        // Fires the second transition, On to Off, which runs LevelFinish; the new scene shows
        // after one frame.
        box.Transition();
        Frame();
        Assert.Equal("EndOfDemoScene", Scene);
    }

    [Fact]
    public void MessageShowsLocalizedTermForItsTime()
    {
        Build();
        RoomMenuProxy.Instance.SetText("Nope", 1f);
        Assert.Equal("Nope!", F.Message.text);
        Run(0.5f);
        RoomMenuProxy.Instance.SetText("DoorIsClosed", 1f);
        // The second call at 0.5 s restarts the timer: at 1.2 s the first message's 1 s is over,
        // yet the panel stays up until 1.6 s.
        Run(0.7f);
        Assert.True(F.Panel.activeSelf);
        Assert.Equal(ScriptLocalization.DoorIsClosed, F.Message.text);
        Assert.Equal("The door is closed.", ScriptLocalization.DoorIsClosed);
        Run(0.4f);
        Assert.False(F.Panel.activeSelf);
    }

    [Fact]
    public void SoundManagerPlaysClipOfSound()
    {
        Build();
        // Sound.None records nothing, so only the Tap at volume 0.5 is expected.
        SoundManager.Instance.PlaySound(Sound.None);
        SoundManager.Instance.PlaySound(Sound.Tap, 0.5f);
        Assert.Equal(new[] { (F.Clip, 0.5f) }, F.Audio.PlayedOneShots);
    }

    [Fact]
    public void SceneFlowLoadsScenesInBuildOrder()
    {
        Build(() => new GameObject("Restart").AddComponent<RestartGame>());
        AddScene("Next", () =>
        {
            var loader = new GameObject("Loader").AddComponent<LevelLoader>();
            SetField(loader, "delay", 1f);
            SetField(loader, "sceneIndex", 2);
        });
        EndOfDemoButtons buttons = null;
        AddScene("End", () => buttons = new GameObject("Buttons").AddComponent<EndOfDemoButtons>());
        RoomMenuProxy.Instance.GotoPlayStore();
        var oldRoom = F.R1;
        // Escape is held for one frame and then released; after that the room kept in oldRoom
        // compares equal to null.
        SetKey(KeyCode.Escape, true);
        Frame();
        SetKey(KeyCode.Escape, false);
        Frame();
        Assert.True(oldRoom == null);
        TapOn(Thing("Exit", 0).AddComponent<NextSceneOnTap>());
        // The LevelLoader in Next waits 1 s before loading index 2, so Next shows at 0.9 s and End
        // once 1.1 s have passed.
        Run(0.9f);
        Assert.Equal("Next", Scene);
        Run(0.2f);
        Assert.Equal("End", Scene);
        buttons.Feedback();
        // One url comes from the earlier GotoPlayStore and one from Feedback.
        Assert.Equal(2, Application.OpenedUrls.Count);
        buttons.PlayAgain();
        Frame();
        Assert.Equal("Next", Scene);
        new GameObject("Restart").AddComponent<RestartGame>().Restart();
        Frame();
        Assert.Equal("RoomScene", Scene);
    }
}
