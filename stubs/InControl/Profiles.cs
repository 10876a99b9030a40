// Replacement for part of the InControl input library, written from this project's callers:
// profiles map key sources onto controls.
using UnityEngine;

namespace InControl
{
    public class InputControlMapping
    {
        public string Handle = string.Empty;
        public InputControlType Target;
        public InputControlSource Source;
    }

    public class UnityInputDeviceProfile
    {
        public string Name = string.Empty;
        public string Meta = string.Empty;
        public string[] SupportedPlatforms = new string[0];
        /// <summary>
        /// This and LowerDeadZone are read by nothing in this stub; InControl applies both to a
        /// device's values.
        /// </summary>
        public float Sensitivity = 1.0f;
        public float LowerDeadZone = 0.0f;
        public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
        public InputControlMapping[] AnalogMappings = new InputControlMapping[0];
    }

    public class CustomInputDeviceProfile : UnityInputDeviceProfile
    {
        protected static InputControlSource KeyCodeButton(params KeyCode[] keyCodeList)
        {
            return new UnityKeyCodeSource(keyCodeList);
        }
    }

    /// <summary>
    /// 1 while any of its keys is held, else 0.
    /// </summary>
    public class UnityKeyCodeSource : InputControlSource
    {
        KeyCode[] mKeys;

        public UnityKeyCodeSource(params KeyCode[] keyCodeList) { mKeys = keyCodeList; }

        public float GetValue(InputDevice inputDevice) { return GetState(inputDevice) ? 1 : 0; }

        public bool GetState(InputDevice inputDevice)
        {
            foreach (KeyCode key in mKeys)
                if (Input.GetKey(key))
                    return true;
            return false;
        }
    }
}
