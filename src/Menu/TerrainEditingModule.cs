namespace Menu
{
    /// <summary>
    /// The gameplay module that raises and lowers the terrain.
    /// </summary>
    public class TerrainEditingModule : GameplayModule
    {
        public static void ActivateMode()
        {
            throw new System.NotImplementedException();
        }

        public static void DeactivateMode()
        {
            throw new System.NotImplementedException();
        }
    }
}
