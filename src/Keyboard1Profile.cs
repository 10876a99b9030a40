using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif
using InControl;

public class Keyboard1Profile : CustomInputDeviceProfile
{
	public Keyboard1Profile()
	{
		Name = "Keyboard1";
		Meta = "A simple keyboard profile appropriate for platformers and such.";
		SupportedPlatforms = new string[]
		{
			"Windows",
			"Mac",
			"Linux"
		};
		Sensitivity = 1.0f;
		LowerDeadZone = 0.0f;

		ButtonMappings = new[]
		{
            new InputControlMapping
			{
				Handle = "Enter",
				Target = InputControlType.Button0,
				Source = KeyCodeButton(KeyCode.Return)
			},
            new InputControlMapping
			{
				Handle = "Escape",
				Target = InputControlType.Button1,
				Source = KeyCodeButton(KeyCode.Escape)
			},
            new InputControlMapping
			{
				Handle = "Q Key",
				Target = InputControlType.Action1,
				Source = KeyCodeButton(KeyCode.Q)
			},
            new InputControlMapping
			{
				Handle = "E Key",
				Target = InputControlType.Action2,
				Source = KeyCodeButton(KeyCode.E)
			},
            new InputControlMapping
			{
				Handle = "Z Key",
				Target = InputControlType.Action3,
				Source = KeyCodeButton(KeyCode.Z)
			},
            new InputControlMapping
			{
				Handle = "C Key",
				Target = InputControlType.Action4,
				Source = KeyCodeButton(KeyCode.C)
			},
            new InputControlMapping
			{
				Handle = "Space",
				Target = InputControlType.Action1,
				Source = KeyCodeButton(KeyCode.Space)
			}
		};
		AnalogMappings = new[]
		{
            new InputControlMapping
			{
				Handle = "Arrow Key X Left",
				Target = InputControlType.LeftStickLeft,
				Source = KeyCodeButton(KeyCode.A)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key X Right",
				Target = InputControlType.LeftStickRight,
				Source = KeyCodeButton(KeyCode.D)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key Y Up",
				Target = InputControlType.LeftStickUp,
				Source = KeyCodeButton(KeyCode.W)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key Y Down",
				Target = InputControlType.LeftStickDown,
				Source = KeyCodeButton(KeyCode.S)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key X Left",
				Target = InputControlType.LeftStickLeft,
				Source = KeyCodeButton(KeyCode.LeftArrow)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key X Right",
				Target = InputControlType.LeftStickRight,
				Source = KeyCodeButton(KeyCode.RightArrow)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key Y Up",
				Target = InputControlType.LeftStickUp,
				Source = KeyCodeButton(KeyCode.UpArrow)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key Y Down",
				Target = InputControlType.LeftStickDown,
				Source = KeyCodeButton(KeyCode.DownArrow)
			}
		};
	}
}
