/*
 * Pairs a Rect with an index and a removal flag. toRemove starts false and is not serialized, and
 * SetRect moves the rect while keeping its size.
 */
using UnityEngine;

[System.Serializable]
public class IndexedRect
{
    public int index;
    public Rect rect;
    [System.NonSerialized]
    public bool toRemove;

    public IndexedRect(int index, Rect rect)
    {
        this.index = index;
        this.rect = rect;
        toRemove = false;
    }

    public void SetRect(float x, float y)
    {
        rect = new Rect(x, y, rect.width, rect.height);
    }

    public override string ToString()
    {
        return string.Format("{0} {1}", rect.ToString(), toRemove);
    }
}
