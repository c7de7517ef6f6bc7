/// <summary>
/// The four sides of a room, 0..3 in view order, as ShowConditional.Sides names them.
/// </summary>
public enum Direction
{
    TopLeft,
    TopRight,
    BottomRight,
    BottomLeft
}
