// Stand-in for Unity Standard Assets' CrossPlatformInput: the on-screen stick's axis is the host's.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        /// <summary>The host's axis; "Horizontal" is held at zero while the stick is reset.</summary>
        public static float GetAxis(string name)
        {
            if (name == "Horizontal" && Joystick.resetPosition) return 0f;
            return Input.GetAxis(name);
        }

        public static void SetAxisZero(string name) { Host.SetAxis(name, 0f); }
    }

    public class Joystick : MonoBehaviour
    {
        public static bool resetPosition;

        public static void ResetJoystick() { resetPosition = true; }
    }
}
