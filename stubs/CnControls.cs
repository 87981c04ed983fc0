// A replacement for the on-screen controls kit (CnControls): buttons read from UnityEngine.Input.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static bool GetButton(string buttonName) { return Input.GetButton(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
    }
}
