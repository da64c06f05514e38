namespace Common.Utils
{
    /// <summary>
    /// An int range, both ends given in the inspector.
    /// </summary>
    [System.Serializable]
    public class IMinMax
    {
        public int min;
        public int max;
    }
}
