using System;

/// <summary>
/// The sound TransitionSound plays when its object goes from fromState to toState.
/// </summary>
[Serializable]
public class SoundTransition
{
    public StateNames fromState;
    public StateNames toState;
    public Sound sound;
}
