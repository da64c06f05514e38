/*
 * Returns the next smaller SizeClass by lowering the enum value by one; Small is the lowest and
 * maps to itself.
 */
using Common.Utils;
using UnityEngine;
public static class SizeClassOperator
{
    public static SizeClass GetSmaller(SizeClass sizeClass)
    {
        var value = (int)sizeClass;
        if (sizeClass == SizeClass.Small) return SizeClass.Small;
        return (SizeClass)(value - 1);
    }


}
