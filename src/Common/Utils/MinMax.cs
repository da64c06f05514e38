namespace Common.Utils
{
    /// <summary>
    /// A float range, both ends given in the inspector.
    /// </summary>
    [System.Serializable]
    public class MinMax
    {
        public float min;
        public float max;
    }
}
