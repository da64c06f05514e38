/// <summary>
/// Something placed at a grid index.
/// </summary>
public interface IIndexable
{
    IVector3Index GetIndex();
}
