using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places rects at random spots of a container without overlaps. Placed rects use the layout the
/// callers draw and read: a rect at (x, y) reaches right to x + width and down to y - height, and
/// the container's top-left is at its (x, y), so positions inside it have y from container.y down.
/// </summary>
public static class RectRandomizer
{
    /// <summary>
    /// Moves every rect (in list order) to a random free spot in the container and clears its
    /// toRemove; a rect that fits nowhere gets toRemove set. Returns the same list.
    /// </summary>
    public static List<IndexedRect> RandomizeRectPositions(Rect container, List<IndexedRect> rects)
    {
        // Free space as maximal free rects, in ordinary y-up coordinates (y mirrored).
        List<Rect> free = new List<Rect> { new Rect(container.x, -container.y, container.width, container.height) };

        foreach (IndexedRect indexedRect in rects)
        {
            float width = indexedRect.rect.width;
            float height = indexedRect.rect.height;
            List<Rect> fitting = free.FindAll(space => space.width >= width && space.height >= height);
            if (fitting.Count == 0)
            {
                indexedRect.toRemove = true;
                continue;
            }

            Rect space = fitting[Random.Range(0, fitting.Count)];
            Rect placed = new Rect(
                Random.Range(space.xMin, space.xMax - width),
                Random.Range(space.yMin, space.yMax - height),
                width,
                height);

            List<Rect> newFree = new List<Rect>();
            foreach (Rect rect in free)
            {
                newFree.AddRange(BreakRect(rect, placed));
            }

            free = newFree.FindAll(rect => !newFree.Exists(other => other != rect && Contains(other, rect)));
            indexedRect.SetRect(placed.x, -placed.y);
            indexedRect.toRemove = false;
        }

        return rects;
    }

    private static bool Contains(Rect outer, Rect inner)
    {
        return outer.xMin <= inner.xMin && outer.yMin <= inner.yMin && outer.xMax >= inner.xMax && outer.yMax >= inner.yMax;
    }

    /// <summary>
    /// count rects at (0, 0), indexed 0 to count - 1, each between half and the full given size.
    /// </summary>
    public static List<IndexedRect> GenerateRandomRects(int count, float w, float h)
    {
        List<IndexedRect> rects = new List<IndexedRect>();
        for (int i = 0; i < count; i++)
        {
            rects.Add(new IndexedRect(i, new Rect(0, 0, Random.Range(w / 2f, w), Random.Range(h / 2f, h))));
        }

        return rects;
    }

    /// <summary>
    /// The parts of a that b does not cover, as the largest rects left of, right of, below and
    /// above b (they may overlap each other); a itself when they do not overlap.
    /// </summary>
    public static IEnumerable<Rect> BreakRect(Rect a, Rect b)
    {
        if (!a.Overlaps(b))
        {
            yield return a;
            yield break;
        }

        if (b.xMin > a.xMin)
        {
            yield return Rect.MinMaxRect(a.xMin, a.yMin, b.xMin, a.yMax);
        }

        if (b.xMax < a.xMax)
        {
            yield return Rect.MinMaxRect(b.xMax, a.yMin, a.xMax, a.yMax);
        }

        if (b.yMin > a.yMin)
        {
            yield return Rect.MinMaxRect(a.xMin, a.yMin, a.xMax, b.yMin);
        }

        if (b.yMax < a.yMax)
        {
            yield return Rect.MinMaxRect(a.xMin, b.yMax, a.xMax, a.yMax);
        }
    }
}
