namespace Structures
{
    /// <summary>
    /// Kind of a structure; the world config's probabilities pick one per grid cell, NONE leaves
    /// the cell empty.
    /// </summary>
    public enum Type
    {
        NONE = 0,
        TREE = 1,
        BUSH = 2,
        ROCK = 3,
        PLANT = 4,
        BUILDING = 5
    }
}
