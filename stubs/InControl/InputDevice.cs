// Replacement for part of the InControl input library, written from this project's callers:
// devices, their controls and the manager that updates them once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public class InputControl : IInputControl
    {
        float mValue, mLastValue;

        public float Value { get { return mValue; } }
        public bool IsPressed { get { return mValue != 0; } }
        public bool WasPressed { get { return mValue != 0 && mLastValue == 0; } }
        public bool WasReleased { get { return mValue == 0 && mLastValue != 0; } }
        public bool HasChanged { get { return mValue != mLastValue; } }

        internal void Commit(float value)
        {
            mLastValue = mValue;
            mValue = value;
        }
    }

    public class InputDevice
    {
        Dictionary<InputControlType, InputControl> mControls = new Dictionary<InputControlType, InputControl>();

        public string Name { get; protected set; }

        public InputControl GetControl(InputControlType type)
        {
            InputControl control;
            // A type not seen before gets a new control that reads 0 and is kept, so later Feed
            // calls commit to it as well; InControl instead returns its shared null control for a
            // control the device lacks.
            if (!mControls.TryGetValue(type, out control))
            {
                control = new InputControl();
                mControls[type] = control;
            }
            return control;
        }

        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
        public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
        public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
        public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
        public InputControl LeftStickButton { get { return GetControl(InputControlType.LeftStickButton); } }
        public InputControl RightStickButton { get { return GetControl(InputControlType.RightStickButton); } }
        public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
        public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
        public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
        public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
        public InputControl RightStickX { get { return GetControl(InputControlType.RightStickX); } }
        public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }
        public float DPadX { get { return GetControl(InputControlType.DPadX).Value; } }
        public float DPadY { get { return GetControl(InputControlType.DPadY).Value; } }

        /// <summary>
        /// A device without motors ignores it.
        /// </summary>
        public virtual void Vibrate(float leftMotor, float rightMotor) { }

        /// <summary>
        /// Reads the sources; every control not fed this frame reads 0.
        /// </summary>
        internal void Feed(Dictionary<InputControlType, float> values)
        {
            foreach (InputControlType type in values.Keys)
                GetControl(type);
            foreach (KeyValuePair<InputControlType, InputControl> pair in mControls)
            {
                float value;
                values.TryGetValue(pair.Key, out value);
                pair.Value.Commit(value);
            }
        }
    }

    /// <summary>
    /// A device fed by its profile's key sources; LeftStickLeft/Right/Up/Down make the left stick's
    /// axes, -1..1.
    /// </summary>
    public class UnityInputDevice : InputDevice
    {
        UnityInputDeviceProfile mProfile;

        public UnityInputDevice(UnityInputDeviceProfile profile)
        {
            mProfile = profile;
            Name = profile.Name;
        }

        internal void Update()
        {
            Dictionary<InputControlType, float> values = new Dictionary<InputControlType, float>();
            foreach (InputControlMapping[] mappings in new[] { mProfile.ButtonMappings, mProfile.AnalogMappings })
                foreach (InputControlMapping mapping in mappings)
                {
                    float value, read = mapping.Source.GetValue(this);
                    values.TryGetValue(mapping.Target, out value);
                    values[mapping.Target] = Mathf.Clamp01(value + read);
                }
            float left, right, up, down;
            values.TryGetValue(InputControlType.LeftStickLeft, out left);
            values.TryGetValue(InputControlType.LeftStickRight, out right);
            values.TryGetValue(InputControlType.LeftStickUp, out up);
            values.TryGetValue(InputControlType.LeftStickDown, out down);
            values[InputControlType.LeftStickX] = right - left;
            values[InputControlType.LeftStickY] = up - down;
            Feed(values);
        }
    }

    public static class InputManager
    {
        static List<InputDevice> mDevices = new List<InputDevice>();
        static int mLastFrame = -1;

        /// <summary>
        /// Hands out the live list, so a caller can add or remove devices through it; InControl
        /// exposes a read-only collection here.
        /// </summary>
        public static List<InputDevice> Devices { get { return mDevices; } }

        /// <summary>
        /// Only appends to the list: this stub raises no device-attached event, unlike InControl's
        /// InputManager.
        /// </summary>
        public static void AttachDevice(InputDevice inputDevice) { mDevices.Add(inputDevice); }

        /// <summary>
        /// Updates every device once a frame, however many managers call it.
        /// </summary>
        internal static void Update()
        {
            if (mLastFrame == Time.frameCount)
                return;
            mLastFrame = Time.frameCount;
            foreach (InputDevice device in mDevices)
                if (device is UnityInputDevice unityDevice)
                    unityDevice.Update();
        }
    }

    /// <summary>
    /// Attaches nothing itself here: ControlsBase attaches the custom profiles. No XInput.
    /// </summary>
    public class InControlManager : MonoBehaviour
    {
        public List<string> customProfiles = new List<string>();
        public bool enableXInput = false;

        void Update()
        {
            InputManager.Update();
        }
    }
}
