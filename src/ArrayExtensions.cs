/// <summary>
/// Small helpers on arrays.
/// </summary>
public static class ArrayExtensions
{
    /// <summary>
    /// Multiplies every element by the scalar in place and returns the same array.
    /// </summary>
    public static float[,] MultiplyScalar(this float[,] values, float scalar)
    {
        for (int i = 0; i < values.GetLength(0); i++)
        {
            for (int j = 0; j < values.GetLength(1); j++)
            {
                values[i, j] *= scalar;
            }
        }

        return values;
    }
}
