/// <summary>
/// The player's camera modes.
/// </summary>
public enum CameraType
{
    FirstPerson,
    ThirdPerson,
    Isometric
}
