/*
 * On Awake, this shows the image and assigns it a sprite loaded from Resources at pathToResource,
 * tinted with color. Unload detaches the sprite before releasing it and sweeping unused assets,
 * and it runs automatically when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteFromResources : MonoBehaviour
{

    public string pathToResource;
    public Image image;
    Sprite sprite;
    public Color color = Color.white;

    // Use this for initialization
    void Awake()
    {
        image.gameObject.SetActive(true);
        sprite = Resources.Load<Sprite>(pathToResource);
        image.sprite = sprite;
        image.color = color;
    }

    public void Unload()
    {
        // The image's reference is cleared first so the sprite is no longer referenced when it is
        // unloaded.
        image.sprite = null;
        Resources.UnloadAsset(sprite);
        Resources.UnloadUnusedAssets();
    }

    private void OnDestroy()
    {
        Unload();
    }
}
