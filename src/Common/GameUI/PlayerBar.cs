using UnityEngine;

namespace Common.GameUI
{
    /// <summary>
    /// The player bar of the gameplay screen (level, experience and coins). Its object carries a
    /// LevelIndicator, which shows the values.
    /// </summary>
    public class PlayerBar : MonoBehaviour
    {
    }
}
