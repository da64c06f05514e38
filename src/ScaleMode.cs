/// <summary>
/// How a structure is scaled when placed: not at all, or by one random factor on every axis.
/// </summary>
public enum ScaleMode
{
    None,
    Uniform
}
