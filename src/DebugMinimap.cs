/*
 * Debug minimap that shows the sector's biom texture in a RawImage and marks the player's data
 * position on it with a small black plus each frame. The first Update only fetches the texture and
 * the player, and later frames draw. Nothing here clears old marks, so the texture keeps a trail
 * of visited cells.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMinimap : MonoBehaviour {

    RawImage map;
    bool initialized = false;

    Texture2D mapTexture;

    GameObject player;

    void Awake()
    {
        map = GetComponent<RawImage>();
    }

	void Update () {
		if(initialized)
        {
            UpdateMap();
        }
        else
        {
            TryToInit();
        }
	}

    void TryToInit()
    {
        SectorKeeper sector = WorldSupervisor.instance.sectorKeeper;

        map.texture = mapTexture = sector.GetBiomTextureCopy();
        player = WorldSupervisor.instance.GetPlayerObject();
        // This is set even if no player was found; UpdateMap then returns early while player is
        // null, and the lookup is not retried.
        initialized = true;
    }

    void UpdateMap()
    {
        if(player == null)
        {
            return;
        }
        WorldGenerator.Vector2i dataPos = WorldSupervisor.instance.GetDataPosition(player.transform.position);
        mapTexture.SetPixel(dataPos.x, dataPos.y, Color.black);
        mapTexture.SetPixel(dataPos.x + 1, dataPos.y, Color.black);
        mapTexture.SetPixel(dataPos.x - 1, dataPos.y, Color.black);
        mapTexture.SetPixel(dataPos.x, dataPos.y + 1, Color.black);
        mapTexture.SetPixel(dataPos.x, dataPos.y - 1, Color.black);
        // Apply uploads the five SetPixel writes in one call; without it the mark would not appear
        // on screen.
        mapTexture.Apply();
        map.texture = mapTexture;
    }
}
