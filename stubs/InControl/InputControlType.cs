// Replacement for part of the InControl input library, written from this project's callers.
namespace InControl
{
    /// <summary>
    /// The controls the scripts and profiles name.
    /// </summary>
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickButton, LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back, Start, Select, System, Pause, Menu,
        LeftStickX, LeftStickY, RightStickX, RightStickY, DPadX, DPadY,
        Button0, Button1
    }

    /// <summary>
    /// Named only by BindingSourceListener, which nothing calls.
    /// </summary>
    public class BindingSource { }

    public class BindingListenOptions { }
}
