/// <summary>
/// Reacts to a tap on its object or on a collider directly under it.
/// </summary>
public interface ITapable
{
    void Tap();
}
