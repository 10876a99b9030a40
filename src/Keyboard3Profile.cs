using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif
using InControl;

public class Keyboard3Profile : CustomInputDeviceProfile
{
	public Keyboard3Profile()
	{
		Name = "Keyboard3";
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
				Handle = "O Key",
				Target = InputControlType.Action1,
				Source = KeyCodeButton(KeyCode.O)
			},
			new InputControlMapping
			{
				Handle = "U Key",
				Target = InputControlType.Action2,
				Source = KeyCodeButton(KeyCode.U)
			},
			new InputControlMapping
			{
				Handle = ". Key",
				Target = InputControlType.Action3,
				Source = KeyCodeButton(KeyCode.Period)
			},
			new InputControlMapping
			{
				Handle = "M Key",
				Target = InputControlType.Action4,
				Source = KeyCodeButton(KeyCode.M)
			}
		};
		
		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Arrow Key X Left",
				Target = InputControlType.LeftStickLeft,
				Source = KeyCodeButton(KeyCode.J)
			},
			new InputControlMapping
			{
				Handle = "Arrow Key X Right",
				Target = InputControlType.LeftStickRight,
				Source = KeyCodeButton(KeyCode.L)
			},
			new InputControlMapping
			{
				Handle = "Arrow Key Y Up",
				Target = InputControlType.LeftStickUp,
				Source = KeyCodeButton(KeyCode.I)
			},
			new InputControlMapping
			{
				Handle = "Arrow Key Y Down",
				Target = InputControlType.LeftStickDown,
				Source = KeyCodeButton(KeyCode.K)
			}
		};
	}
}
