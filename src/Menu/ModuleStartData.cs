/*
 * Describes which gameplay modules a player mode turns on and the start data each one receives.
 * ModuleStartData is an empty base, and its subclasses carry a GameObject or a BaseStructure.
 * PlayerMode maps GameplayModules values to that data, and its factory methods each build a
 * one-module mode for structure placing, furniture placing, terrain editing or riding, also
 * choosing whether the menu buttons are shown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Menu
{
    public class ModuleStartData
    {
        public ModuleStartData()
        {

        }
    }

    public class GameobjectStartData : ModuleStartData
    {
        public GameObject obj;
        public GameobjectStartData(GameObject obj)
        {
            this.obj = obj;
        }
    }

    public class StructureModeData : ModuleStartData
    {
        public BaseStructure baseStructure;
        public StructureModeData(BaseStructure baseStructure)
        {
            this.baseStructure = baseStructure;
        }
    }
  
    public class PlayerMode
    {
        /// <summary>
        /// Dictionary keys are unique, so a mode holds at most one data object per module, and a
        /// null value means the module gets no start data.
        /// </summary>
        public Dictionary<GameplayModules, ModuleStartData> modulesToActivate = new Dictionary<GameplayModules, ModuleStartData>();

        public bool showMenuButtons = true;

        public PlayerMode()
        {

        }

        public static PlayerMode GetStructureMode(BaseStructure structure)
        {
            PlayerMode result = new PlayerMode();
            result.modulesToActivate.Add(GameplayModules.StructurePlacing, new StructureModeData(structure));
            // The placing and terrain modes hide the menu buttons, while riding keeps them shown.
            result.showMenuButtons = false;
            return result;
        }

        public static PlayerMode GetFurnitureMode(BaseStructure structure)
        {
            PlayerMode result = new PlayerMode();
            result.modulesToActivate.Add(GameplayModules.FurniturePlacing, new StructureModeData(structure));
            result.showMenuButtons = false;
            return result;
        }

        public static PlayerMode GetTerrainEditingMode()
        {
            PlayerMode result = new PlayerMode();
            // Terrain editing needs no start data, so its value is null.
            result.modulesToActivate.Add(GameplayModules.TerrainEditing, null);
            result.showMenuButtons = false;
            return result;
        }

        public static PlayerMode GetRidingMode(GameObject obj)
        {
            PlayerMode result = new PlayerMode();
            GameobjectStartData data = new GameobjectStartData(obj);
            result.modulesToActivate.Add(GameplayModules.Riding, data);
            result.showMenuButtons = true;
            return result;
        }

    }
}
