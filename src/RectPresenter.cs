/*
 * On Start, this places randomly generated rects inside a 64x64 area through RectRandomizer and
 * keeps the survivors for gizmo drawing. The rects list is a shared buffer that
 * DebugRandomPlacing, DebugBreaking and DrawThis refill, and OnDrawGizmos reads it each editor
 * repaint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RectPresenter : MonoBehaviour
{
    public List<Rect> rects = new List<Rect>();

    void Start()
    {
        // The bounding area passed here is the same 64x64 rect that DebugRandomPlacing puts at
        // index 0 and that is drawn red.
        List<IndexedRect> rects = RectRandomizer.RandomizeRectPositions(new Rect(0, 0, 64, 64),
            RectRandomizer.GenerateRandomRects(20, 3f, 3f));

        DebugRandomPlacing(rects);
    }

    IEnumerator Wait(List<IndexedRect> indexedRects)
    {
        yield return new WaitForSeconds(2f);
        DebugRandomPlacing(indexedRects);
    }

    void DebugRandomPlacing(List<IndexedRect> indexedRects)
    {
        rects.Clear();
        // The bounding rect goes first so it is drawn red, and the first placed rect lands at
        // index 1, which is drawn cyan.
        rects.Add(new Rect(0, 0, 64, 64));

        foreach (IndexedRect indexedRect in indexedRects)
        {
            // Entries flagged toRemove are left out, so only the rects that are kept are drawn.
            if (!indexedRect.toRemove)
            {
                rects.Add(indexedRect.rect);
            }
        }
    }

    void DebugBreaking()
    {
        Rect left = new Rect(-10, -4, 46, 41);
        Rect right = new Rect(12, -10, 5, 20);

        rects.Add(left);
        rects.Add(right);
        // The list ends up holding both input rects first, followed by whatever BreakRect returns
        // for the pair.
        rects.AddRange(RectRandomizer.BreakRect(left, right));
    }

    public void DrawThis(List<Rect> rectToDraw)
    {
        rects.Clear();

        rects.AddRange(rectToDraw);
    }

    private void OnDrawGizmos()
    {
        // This guard avoids indexing rects[0] when the list is empty.
        if (rects.Count < 1)//Debug
        {
            return;
        }

        DrawDebugRect(rects[0], Color.red, Time.deltaTime);
        for (int i = 1; i < rects.Count; i++)
        {
            // Only index 1 is cyan; indices 2 and up are white.
            Color color = i > 1 ? Color.white : Color.cyan;
            DrawDebugRect(rects[i], color, Time.deltaTime);
        }
    }

    /// <summary>
    /// The rect is drawn in the XY plane from its top-left at (x, y), extending right by width and
    /// down to y - height.
    /// </summary>
    public void DrawDebugRect(Rect rectangle, Color color, float duration)
    {
        Debug.DrawLine(new Vector3(rectangle.x, rectangle.y),
            new Vector3(rectangle.x + rectangle.width, rectangle.y),
            color,
            duration);

        Debug.DrawLine(new Vector3(rectangle.x + rectangle.width, rectangle.y),
            new Vector3(rectangle.x + rectangle.width, rectangle.y - rectangle.height),
            color,
            duration);

        Debug.DrawLine(new Vector3(rectangle.x + rectangle.width, rectangle.y - rectangle.height),
            new Vector3(rectangle.x, rectangle.y - rectangle.height),
            color,
            duration);

        Debug.DrawLine(new Vector3(rectangle.x, rectangle.y - rectangle.height),
            new Vector3(rectangle.x, rectangle.y),
            color,
            duration);
    }

}
