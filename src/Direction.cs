/// <summary>
/// The eight neighbours of a chunk, clockwise from the top.
/// </summary>
public enum Direction
{
    Top,
    TopRight,
    Right,
    BottomRight,
    Bottom,
    BottomLeft,
    Left,
    TopLeft
}
