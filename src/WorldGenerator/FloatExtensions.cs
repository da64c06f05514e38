namespace WorldGenerator
{
    public static class FloatExtensions
    {
        /// <summary>
        /// True when the two values differ by less than delta.
        /// </summary>
        public static bool DeltaCompare(this float a, float b, float delta)
        {
            return System.Math.Abs(a - b) < delta;
        }
    }
}
