/*
 * Drives the underwater look from the followed object's height. Init stores the target and, if no
 * overlay image is assigned, creates a full-screen Image as the first child of the canvas. Each
 * frame the global shader float _Underwater gets the height's position between startWaterY and
 * endSkyboxY, and the overlay is shown only at or below startWaterY, tinted from startColor to
 * endColor with depth.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

public class UnderwaterController : MonoBehaviour
{
    public Color startColor;
    public Color endColor;
    public float startWaterY;
    public float endSkyboxY;
    public float deepUnderY;
    public GameObject followTarget;
    public Image underwaterImage;

    public void Init(GameObject target)
    {
        followTarget = target;
        CreateBlend();
    }
 

    void CreateBlend()
    {
        if (underwaterImage == null)
        {
            var newObject = new GameObject("underwaterBlend", typeof(RectTransform), typeof(Image));
            underwaterImage = newObject.GetComponent<Image>();
            underwaterImage.transform.SetParent(Manager.Get<CanvasManager>().canvas.transform);
            // As first sibling the overlay draws behind the canvas's other children.
            underwaterImage.transform.SetAsFirstSibling();

            // Anchors at the corners with zero offsets stretch the image to fill the canvas.
            underwaterImage.GetComponent<RectTransform>().anchorMin = Vector2.zero;
            underwaterImage.GetComponent<RectTransform>().anchorMax = Vector2.one;
            underwaterImage.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            underwaterImage.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            underwaterImage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            underwaterImage.GetComponent<RectTransform>().localScale = Vector2.one;
        }
    }

    public float currentY
    {
        get
        {
            if (followTarget != null)
            {
                return followTarget.transform.position.y;
            }

            // Without a target the height reads as 1200.
            return 1200f;
        }
    }

    public float skyboxLerp
    {
        get { return Mathf.InverseLerp(startWaterY, endSkyboxY, currentY); }
    }

    public float colorLerp
    {
        // InverseLerp clamps to 0..1: with startWaterY 0, deepUnderY -20 and the target at -5, the
        // tint is (-5 - 0) / (-20 - 0) = 0.25 of the way to endColor.
        get { return Mathf.InverseLerp(startWaterY, deepUnderY, currentY); }
    }


    public bool IsUnderWater()
    {
        // With no target this reports underwater; Update returns early in that case.
        if (followTarget != null && currentY > startWaterY)
            return false;
        return true;
    }

    private void Update()
    {
        if (followTarget == null) return;
        
        underwaterImage.gameObject.SetActive(IsUnderWater());
        Shader.SetGlobalFloat("_Underwater", skyboxLerp);
        if (IsUnderWater())
        {
            underwaterImage.gameObject.SetActive(true);
            underwaterImage.color = Color.Lerp(startColor, endColor, colorLerp);
        }
        else
        {
            underwaterImage.gameObject.SetActive(false);
        }
    }
}
