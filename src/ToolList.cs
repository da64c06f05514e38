/*
 * Component that only holds a list of Tool references for ToolCollection.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolList : MonoBehaviour 
{
    public List<Tool> tools;
}
