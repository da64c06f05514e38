using UnityEngine;

/// <summary>
/// Runs coroutines for plain classes, which cannot run them themselves. The object is made on
/// first use.
/// </summary>
public class CorutineProvider : MonoBehaviour
{
    private static CorutineProvider _instance;

    public static CorutineProvider instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("CorutineProvider").AddComponent<CorutineProvider>();
            }

            return _instance;
        }
    }
}
