/*
 * GetGatheringRate returns zero for any collectable, ignoring its argument.
 */
using Equipment;

public class PlayerStats
{
    public float GetGatheringRate(Collectable collectable)
    {
        return 0;
    }
}
