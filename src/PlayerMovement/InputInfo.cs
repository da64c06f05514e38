/*
 * Empty base types for per-frame input and for controller setup values.
 */
using UnityEngine;

namespace PlayerMovement
{
    public class InputInfo
    {
        public InputInfo()
        {

        }
    }

    public class InitValues
    {

        public InitValues()
        {

        }
    }
}
