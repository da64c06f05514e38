/*
 * Holds three global static flags shared process-wide, each false until other code sets it.
 */
using Common.Managers;
using Rust.Grid;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ToggleEditorSaving
{
    public static bool buildingOnGrid = false;
    public static bool furnitureOnGrid = false;
    public static bool resourceSaving = false;
}
