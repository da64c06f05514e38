/*
 * Maps each MobLogic to a movement style and hands out a new instance for every request.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Mobs
{
    public static class MobMovementDecider
    {
        /// <summary>
        /// These entries serve only as type templates, and their field values are never passed on.
        /// </summary>
        public static Dictionary<MobLogic, MobMovement> movements = new Dictionary<MobLogic, MobMovement>
    {
        {MobLogic.WANDER, new MovementWander()},
        {MobLogic.FOLLOW_PLAYER, new MovementFollowPlayer()},
    };

        public static MobMovement GetMovementForLogic(MobLogic logic)
        {
            MobMovement res;

            if (movements.ContainsKey(logic))
            {
                // Activator builds a new object of the template's runtime type through its
                // parameterless constructor. Each mob therefore gets its own movement with default
                // field values.
                res = (MobMovement)Activator.CreateInstance(movements[logic].GetType());
            }
            else
            {
                // An unknown logic value logs an error and falls back to wandering.
                Debug.LogError("MOB LOGIC NOT FOUND, RETURNING DEFAULT WANDER");
                res = new MovementWander();
            }

            return res;
        }
    }
}
