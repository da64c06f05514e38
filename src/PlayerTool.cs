/// <summary>
/// The tools the player gathers resources with.
/// </summary>
public enum PlayerTool
{
    Axe,
    Pickaxe
}
