/// <summary>
/// One step of a TapSequencer: React gets the shared tap counter.
/// </summary>
public interface IReaction
{
    void React(int tap);
    int GetMaxTapIndex();
    bool IsBlockingNextTap();
}

/// <summary>
/// Marker for the entries of Reactor's second list.
/// </summary>
public interface IReact2
{
}
