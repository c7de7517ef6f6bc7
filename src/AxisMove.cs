/// <summary>
/// Bit flags, so axes combine: X | Z is 5, covering two axes.
/// </summary>
[System.Flags]
public enum AxisMove
{
    X = 1,
    Y = 2,
    Z = 4
}
