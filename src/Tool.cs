/*
 * Component tagging a tool object with its PlayerTool type and icon sprite.
 */
using UnityEngine;

public class Tool : MonoBehaviour
{
    public PlayerTool type;
    public Sprite icon;
}
