/*
 * Start parameter for the map state, holding the water colour and map texture.
 */
using Common.Managers.States;
using UnityEngine;

namespace Menu
{
    public class MapStartState : StartParameter
    {
        public Color waterColor;
        public Texture2D map;
        public Vector3 playerPosition;
        /// <summary>
        /// The constructor leaves the player pose at default; callers set it afterwards.
        /// </summary>
        public Quaternion playerRotation;

        public MapStartState(Color waterColor, Texture2D map)
        {
            this.waterColor = waterColor;
            this.map = map;
        }
    }
}
