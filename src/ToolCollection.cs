/*
 * Indexes the tools of its ToolList by type in Awake and answers lookups for a tool, its icon or a
 * fresh copy of its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolCollection : MonoBehaviour
{
    public ToolList list;
    public Dictionary<PlayerTool, Tool> toolsByType;

    public List<Tool> tools => list.tools;
    
    public void Awake()
    {
        toolsByType = new Dictionary<PlayerTool, Tool>();
        tools.ForEach((tool) =>
        {
            // If two tools share a type, the later one in the list wins.
            toolsByType[tool.type] = tool;
        });
    }

    public Tool GetToolByType(PlayerTool tool)
    {
        if (toolsByType.ContainsKey(tool))
        {
            return toolsByType[tool];
        }
        return null;
    }

    public Sprite GetSpriteByType(PlayerTool tool)
    {
        if (toolsByType.ContainsKey(tool))
        {
            return toolsByType[tool].icon;
        }
        return null;
    }

    public GameObject CreateToolOfType(PlayerTool tool)
    {
        // Requires a registered type, since GetToolByType returns null otherwise.
        return Instantiate(GetToolByType(tool).gameObject);
    }
}
