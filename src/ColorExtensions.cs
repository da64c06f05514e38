using UnityEngine;

/// <summary>
/// Small helpers on Color.
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// A copy of the colour with alpha replaced.
    /// </summary>
    public static Color WithAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }
}
