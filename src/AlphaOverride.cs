/*
 * Sets the alpha of UI Image or Text colours, either on this object after a short realtime delay
 * at Start, or recursively over an object and all its descendants through the public static
 * method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.GameUI;

public class AlphaOverride : MonoBehaviour
{
    public float alpha = 1.0f;
    public bool atStart = true;

    void Start()
    {
        if (atStart)
            StartCoroutine(ChangeMainAlpha());
    }

    IEnumerator ChangeMainAlpha()
    {
        // <Hack> Disable button's (graphic) alpha fade effect , run once after delay :)
        yield return new WaitForSecondsRealtime(0.01f);
        // Only this object is changed here, not its children.
        ChangeAlpha(gameObject, alpha);
    }

    public static void ChangeAlphaOfThisAndChildren(GameObject target, float alpha)
    {
        ChangeAlpha(target, alpha);
        foreach (Transform child in target.transform)
        {
            ChangeAlphaOfThisAndChildren(child.gameObject, alpha);
        }
    }

    static void ChangeAlpha(GameObject target, float alpha)
    {
        Image imgGraph = target.GetComponent<Image>();
        Text txt = target.GetComponent<Text>();

        // An Image takes priority: when an object has both components, its Text keeps its alpha.
        if (imgGraph != null)
        {
            imgGraph.color = imgGraph.color.WithAlpha(alpha);
        }
        else if (txt != null)
        {
            txt.color = txt.color.WithAlpha(alpha);
        }
    }
}
