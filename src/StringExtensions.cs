/// <summary>
/// Null-or-empty tests written as calls on the string.
/// </summary>
public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    public static bool IsNOTNullOrEmpty(this string value)
    {
        return !string.IsNullOrEmpty(value);
    }
}
