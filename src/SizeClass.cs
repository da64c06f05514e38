/// <summary>
/// Size class of a structure group, from the smallest; the value is used as an index and in ids.
/// </summary>
public enum SizeClass
{
    Small = 0,
    Medium = 1,
    Big = 2
}
