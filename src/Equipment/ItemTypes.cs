namespace Equipment
{
    /// <summary>
    /// The kinds of items; the lowercased name starts an item's translation key.
    /// </summary>
    public enum ItemTypes
    {
        Resource,
        Object
    }
}
