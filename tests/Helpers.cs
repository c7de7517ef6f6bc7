using System;
using System.Collections.Generic;
using System.Linq;
using Calsaza;
using UnityEngine;
using static UnityEngine.EngineHost;

// Helpers of the state, action and parts tests; the scene is RoomFixture's.
static class Helpers
{
    public static RoomFixture F;

    // Loads RoomScene with the navigator, and the view manager unless view is false; more adds objects inside its build.
    public static void Build(Action more = null, bool view = true) =>
        new RoomFixture(f => { F = f; more?.Invoke(); }, nav: true, view: view);

    // A tappable object in the first room.
    public static GameObject Thing(string name, float x) => F.Box(name, new Vector3(x, 0, 0));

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
