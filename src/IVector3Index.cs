/// <summary>
/// A position on an integer 3D grid.
/// </summary>
public interface IVector3Index
{
    bool IsEqual(IVector3Index other);

    int GetX();

    int GetY();

    int GetZ();
}
