using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif
using InControl;

public class Keyboard2Profile : CustomInputDeviceProfile
{
	public Keyboard2Profile()
	{
		Name = "Keyboard2";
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
				Handle = "R Key",
				Target = InputControlType.Action1,
				Source = KeyCodeButton(KeyCode.R)
			},
            new InputControlMapping
			{
				Handle = "Y Key",
				Target = InputControlType.Action2,
				Source = KeyCodeButton(KeyCode.Y)
			},
            new InputControlMapping
			{
				Handle = "V Key",
				Target = InputControlType.Action3,
				Source = KeyCodeButton(KeyCode.V)
			},
            new InputControlMapping
			{
				Handle = "N Key",
				Target = InputControlType.Action4,
				Source = KeyCodeButton(KeyCode.N)
			}
		};
		
		AnalogMappings = new[]
		{
            new InputControlMapping
			{
				Handle = "Arrow Key X Left",
				Target = InputControlType.LeftStickLeft,
				Source = KeyCodeButton(KeyCode.F)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key X Right",
				Target = InputControlType.LeftStickRight,
				Source = KeyCodeButton(KeyCode.H)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key Y Up",
				Target = InputControlType.LeftStickUp,
				Source = KeyCodeButton(KeyCode.T)
			},
            new InputControlMapping
			{
				Handle = "Arrow Key Y Down",
				Target = InputControlType.LeftStickDown,
				Source = KeyCodeButton(KeyCode.G)
			}
		};
	}
}
