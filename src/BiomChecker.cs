/*
 * Tracks which biome the object stands in by sampling the sector texture under its position each
 * frame. Init must run first: it stores a SectorKeeper that switches checking on and records the
 * starting biome. Update then raises biomChanged with the old and new biome whenever the sampled
 * biome differs.
 */
using System;
using UnityEngine;
using WorldGenerator;

/// <summary>
/// Sits on the player and tells which biome of the sector it stands in, raising biomChanged
/// whenever that changes.
/// </summary>
public class BiomChecker : MonoBehaviour
{
    public class BiomChangedArgs : EventArgs
    {
        public PixelColorsProvider.PixelType previousBiom;
        public PixelColorsProvider.PixelType currentBiom;

        public BiomChangedArgs(PixelColorsProvider.PixelType previousBiom, PixelColorsProvider.PixelType currentBiom)
        {
            this.previousBiom = previousBiom;
            this.currentBiom = currentBiom;
        }
    }

    public event EventHandler<BiomChangedArgs> biomChanged;

    public PixelColorsProvider.PixelType currentBiom;

    private SectorKeeper sectorKeeper;

    /// <summary>
    /// The biome of the sector texture under a world position.
    /// </summary>
    public static PixelColorsProvider.PixelType WorldPositionToBiom(Vector3 position)
    {
        WorldSupervisor supervisor = WorldSupervisor.instance;
        // Samples through the supervisor's own sector keeper rather than the field stored by Init.
        return PixelColorsProvider.ColorToPixelType(supervisor.sectorKeeper.GetColor(supervisor.GetDataPosition(position)));
    }

    public void Init(SectorKeeper sectorKeeper)
    {
        this.sectorKeeper = sectorKeeper;
        // Recording the starting biome without raising biomChanged means listeners only hear of
        // later moves.
        currentBiom = WorldPositionToBiom(transform.position);
    }

    private void Update()
    {
        if (sectorKeeper == null)
        {
            return;
        }

        PixelColorsProvider.PixelType biom = WorldPositionToBiom(transform.position);
        if (biom != currentBiom)
        {
            // The old value is kept before currentBiom is overwritten, since the event carries
            // both.
            PixelColorsProvider.PixelType previous = currentBiom;
            currentBiom = biom;
            if (biomChanged != null)
            {
                biomChanged(this, new BiomChangedArgs(previous, biom));
            }
        }
    }
}
