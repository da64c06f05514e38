namespace Common.Managers
{
    /// <summary>
    /// Categories of the building catalog.
    /// </summary>
    public enum CatalogTypes
    {
        Editor,
        Mobs
    }
}
