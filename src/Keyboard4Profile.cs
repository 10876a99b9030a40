using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif
using InControl;

public class Keyboard4Profile : CustomInputDeviceProfile
{
	public Keyboard4Profile()
	{
		Name = "Keyboard4";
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
				Handle = "0 Key",
				Target = InputControlType.Action1,
				Source = KeyCodeButton(KeyCode.Alpha0)
			},
			new InputControlMapping
			{
				Handle = "Equals Key",
				Target = InputControlType.Action2,
				Source = KeyCodeButton(KeyCode.Equals)
			},
			new InputControlMapping
			{
				Handle = "Semicolon Key",
				Target = InputControlType.Action3,
				Source = KeyCodeButton(KeyCode.Semicolon)
			},
			new InputControlMapping
			{
				Handle = "Quote Key",
				Target = InputControlType.Action4,
				Source = KeyCodeButton(KeyCode.Quote)
			}
		};
		
		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Arrow Key X Left",
				Target = InputControlType.LeftStickLeft,
				Source = KeyCodeButton(KeyCode.P)
			},
			new InputControlMapping
			{
				Handle = "Arrow Key X Right",
				Target = InputControlType.LeftStickRight,
				Source = KeyCodeButton(KeyCode.RightBracket)
			},
			new InputControlMapping
			{
				Handle = "Arrow Key Y Up",
				Target = InputControlType.LeftStickUp,
				Source = KeyCodeButton(KeyCode.Minus)
			},
			new InputControlMapping
			{
				Handle = "Arrow Key Y Down",
				Target = InputControlType.LeftStickDown,
				Source = KeyCodeButton(KeyCode.LeftBracket)
			}
		};
	}
}
