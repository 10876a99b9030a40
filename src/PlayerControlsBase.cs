using UnityEngine;

/// <summary>
/// Player controls class to abstract <c>InControl.InputDevice</c>.
/// </summary>
[AddComponentMenu("Ixrebex/Utils/Input/PlayerControlsBase")]
public class PlayerControlsBase : MonoBehaviour
{
    /// <summary>
    /// The device that the player will be using.
    /// When set, <c>DeviceIndex</c> updates with the device index in <c>InControl.InputManager.Devices[index]</c>.
    /// </summary>
    public InControl.InputDevice iDevice;
    /// <summary>
    /// 1-based player number set by the manager; mPlayers holds it at index - 1.
    /// </summary>
    private int mIndex = 0;
    /// <summary>
    /// The index of the player. <c>index = ControlsManager.players[index]</c>
    /// </summary>
    public int index
    {
        get { return mIndex; }
        set { mIndex = value; }
    }
    /// <summary>
    /// -1 means no device. It is only changed through SetDevice.
    /// </summary>
    private int mDeviceIndex = -1;
    /// <summary>
    /// The index of the <c>InControl.InputDevice</c> in <c>InControl.InputManager.Devices</c>.
    /// It will return -1 if the device is NULL or invalid.
    /// </summary>
    public int DeviceIndex
    {
        get { return mDeviceIndex; }
    }
    /// <summary>
    /// The <c>iDevice</c> name.
    /// </summary>
    public string DeviceName
    {
        // Returns the text "NULL" rather than a null reference, so it is safe to put into log
        // strings.
        get { return (iDevice != null)? iDevice.Name : "NULL"; }
    }
    private bool mIsController = false;
    /// <summary>
    /// Sees if the <c>iDevice</c> is a controller or not.
    /// </summary>
    public bool DeviceIsController
    {
        get { return mIsController; }
        set { mIsController = value; }
    }

    /// <summary>
    /// Sets the input device.
    /// Debug.LogWarning()s if you attempt to assign the same input device to multiple players.
    /// </summary>
    /// <param name="deviceIndex">The device index in InControl.InputManager.Devices.</param>
    /// <param name="isController">If set to <see langword="true"/> then mark the device to be a controller.</param>
    public void SetDevice(int deviceIndex, bool isController)
    {
        // Setting the device the player already has only logs a warning. Passing -1 while already
        // at -1 is treated the same way.
        if (deviceIndex == mDeviceIndex)
        {
            Debug.LogWarning("PlayerControls: Player " + index + " is already set to device '" + DeviceName + "', index: " + mDeviceIndex);
            return;
        }

        // -1 detaches the device. Any other value must be a valid index into InputManager.Devices
        // at the time of the call.
        iDevice = (deviceIndex == -1) ? null : InControl.InputManager.Devices[deviceIndex];
        mDeviceIndex = deviceIndex;
        // A detached player is never marked as a controller, whatever isController says.
        mIsController = (deviceIndex == -1) ? false : isController;
    }

    /// <summary>
    /// Vibrate the Left and Right vibration motors. The specified values need to be in the range 0.0 to 1.0 inclusive.
    /// </summary>
    /// <param name="left">Left vibration intensity</param>
    /// <param name="right">Right vibration intensity</param>
    public void SetRumble(float left, float right)
    {
        // Does nothing while no device is assigned.
        if (iDevice != null) { iDevice.Vibrate(left, right); }
    }

    /// <summary>
    /// Specifically checks the A and Select (Analog Action 1).
    /// Use this if you want a universal select control that doesn't care which platform.
    /// Returns true if the A/Select button is pressed.
    /// </summary>
    public bool GetA_Select()
    {
        if (iDevice != null)
        {
            // Button0 is tested as well as Action1, so devices whose confirm button maps to either
            // one are covered.
            return (iDevice.Action1.WasPressed || iDevice.GetControl(InControl.InputControlType.Button0).WasPressed);
        }

        return false;
    }

    /// <summary>
    /// Specifically checks the B and Back (Analog Action 2).
    /// Use this if you want a universal back control that doesn't care which platform.
    /// Returns true if the B/Back button is pressed.
    /// </summary>
    public bool GetB_Select()
    {
        if (iDevice != null)
        {
            // Likewise Button1 alongside Action2 for the back/cancel button.
            return (iDevice.Action2.WasPressed || iDevice.GetControl(InControl.InputControlType.Button1).WasPressed);
        }

        return false;
    }
	
    /// <summary>
    /// Specifically checks the A button (Analog Action 1). 
    /// InControl is based off the Xbox360 controller. So "A" for this class means Xbox's "A" button.
    /// Returns true if the A button is pressed. 
    /// </summary>
    public bool GetA()
    {
        return GetA(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetA()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the A button is pressed.</returns>
    public bool GetA(bool isHeld)
    {
        if (iDevice != null)
        {
            // IsPressed is true on every frame the button is down; WasPressed only on the frame it
            // went down.
            return (isHeld) ? iDevice.Action1.IsPressed : iDevice.Action1.WasPressed;
        }

        return false;
    }
	
    /// <summary>
    /// Specifically checks the B button (Analog Action 2). 
    /// InControl is based off the Xbox360 controller. So "B" for this class means Xbox's "B" button.
    /// Returns true if the B button is pressed. 
    /// </summary>
    public bool GetB()
    {
        return GetB(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetB()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the B button is pressed.</returns>
    public bool GetB(bool isHeld)
    {
        if (iDevice != null)
        {
            return (isHeld) ? iDevice.Action2.IsPressed : iDevice.Action2.WasPressed;
        }

        return false;
    }

    /// <summary>
    /// Specifically checks the X button (Analog Action 3). 
    /// InControl is based off the Xbox360 controller. So "X" for this class means Xbox's "X" button.
    /// Returns true if the X button is pressed. 
    /// </summary>
    public bool GetX()
    {
        return GetX(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetX()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the X button is pressed.</returns>
    public bool GetX(bool isHeld)
    {
        if (iDevice != null)
        {
            return (isHeld) ? iDevice.Action3.IsPressed : iDevice.Action3.WasPressed;
        }

        return false;
    }
	
    /// <summary>
    /// Specifically checks the Y button (Analog Action 4). 
    /// InControl is based off the Xbox360 controller. So "Y" for this class means Xbox's "Y" button.
    /// Returns true if the Y button is pressed. 
    /// </summary>
    public bool GetY()
    {
        return GetY(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetY()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the Y button is pressed.</returns>
    public bool GetY(bool isHeld)
    {
        if (iDevice != null)
        {
            return (isHeld) ? iDevice.Action4.IsPressed : iDevice.Action4.WasPressed;
        }

        return false;
    }
	
    /// <summary>
    /// Specifically checks the Start, Menu, Pause and System buttons.
    /// InControl is based off the Xbox360 controller. So "Start" for this class means Xbox's "Start" button.
    /// Returns true if the Start button is pressed. 
    /// </summary>
    public bool GetStart()
    {
        return GetStart(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetStart()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the Start button is pressed.</returns>
    public bool GetStart(bool isHeld)
    {
        if (iDevice != null)
        {
            if (isHeld)
            {
                // Start, Menu, Pause and System are treated as one button, so any device's
                // pause-style button counts.
                return (iDevice.GetControl(InControl.InputControlType.Start).IsPressed ||
                        iDevice.GetControl(InControl.InputControlType.Menu).IsPressed ||
                        iDevice.GetControl(InControl.InputControlType.Pause).IsPressed ||
                        iDevice.GetControl(InControl.InputControlType.System).IsPressed);
            }
            else
            {
                return (iDevice.GetControl(InControl.InputControlType.Start).WasPressed ||
                        iDevice.GetControl(InControl.InputControlType.Menu).WasPressed ||
                        iDevice.GetControl(InControl.InputControlType.Pause).WasPressed ||
                        iDevice.GetControl(InControl.InputControlType.System).WasPressed);
            }
        }

        return false;
    }
	
    /// <summary>
    /// Specifically checks the Select and Back buttons.
    /// InControl is based off the Xbox360 controller. So "Back" for this class means Xbox's "Back" button.
    /// Returns true if the Back button is pressed. 
    /// </summary>
    public bool GetSelect()
    {
        return GetSelect(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetSelect()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the Back button is pressed.</returns>
    public bool GetSelect(bool isHeld)
    {
        if (iDevice != null)
        {
            if (isHeld)
            {
                // Select and Back are treated as one button.
                return (iDevice.GetControl(InControl.InputControlType.Select).IsPressed ||
                        iDevice.GetControl(InControl.InputControlType.Back).IsPressed);
            }
            else
            {
                return (iDevice.GetControl(InControl.InputControlType.Select).WasPressed ||
                        iDevice.GetControl(InControl.InputControlType.Back).WasPressed);
            }
        }

        return false;
    }

    /// <summary>
    /// Specifically checks the Left Bumper Button. 
    /// InControl is based off the Xbox360 controller. So "LB" for this class means Xbox's "Left Bumper" button.
    /// Returns true if the Left Bumper button is pressed. 
    /// </summary>
    public bool GetLB()
    {
        return GetLB(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetLB()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the Left Bumper button is pressed.</returns>
    public bool GetLB(bool isHeld)
    {
        if (iDevice != null)
        {
            return (isHeld) ? iDevice.LeftBumper.IsPressed : iDevice.LeftBumper.WasPressed;
        }

        return false;
    }
	
    /// <summary>
    /// Specifically checks the Right Bumper Button. 
    /// InControl is based off the Xbox360 controller. So "RB" for this class means Xbox's "Right Bumper" button.
    /// Returns true if the Right Bumper button is pressed. 
    /// </summary>
    public bool GetRB()
    {
        return GetRB(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetRB()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the Right Bumper button is pressed.</returns>
    public bool GetRB(bool isHeld)
    {
        if (iDevice != null)
        {
            return (isHeld) ? iDevice.RightBumper.IsPressed : iDevice.RightBumper.WasPressed;
        }

        return false;
    }

    /// <summary>
    /// Specifically checks the Left Stick Button. 
    /// InControl is based off the Xbox360 controller. So "LS" for this class means Xbox's "Left Stick" button.
    /// Returns true if the Left Stick button is pressed. 
    /// </summary>
    public bool GetLS()
    {
        return GetLS(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetLS()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the Left Stick button is pressed.</returns>
    public bool GetLS(bool isHeld)
    {
        if (iDevice != null)
        {
            return (isHeld) ? iDevice.LeftStickButton.IsPressed : iDevice.LeftStickButton.WasPressed;
        }

        return false;
    }
	
    /// <summary>
    /// Specifically checks the Right Stick Button. 
    /// InControl is based off the Xbox360 controller. So "RS" for this class means Xbox's "Right Stick" button.
    /// Returns true if the Right Stick button is pressed. 
    /// </summary>
    public bool GetRS()
    {
        return GetRS(false);
    }
	
    /// <summary>
    /// <c>PlayerControls.GetRS()</c> with the additional option of being able to hold the button down when you call it.
    /// </summary>
    /// <param name="isHeld">For <c>true</c>, the button will be checked if it is being held down else a single tap when <c>false</c></param>
    /// <returns>Returns true if the Right Stick button is pressed.</returns>
    public bool GetRS(bool isHeld)
    {
        if (iDevice != null)
        {
            return (isHeld) ? iDevice.RightStickButton.IsPressed : iDevice.RightStickButton.WasPressed;
        }

        return false;
    }
	
    /// <summary>
    /// Gets the horizontal value of the Left Stick on the input device. (Analog Stick 1 or Joystick 1)
    /// This value ranges from -1.0 to 1.0. 
    /// </summary>
    public float LS_X()
    {
        if (iDevice != null)
        {
            return iDevice.LeftStickX.Value;
        }

        return 0.0f;
    }
	
    /// <summary>
    /// Gets the vertical value of the Left Stick on the input device. (Analog Stick 1 or Joystick 1)
    /// This value ranges from -1.0 to 1.0.
    /// </summary>
    public float LS_Y()
    {
        if (iDevice != null)
        {
            return iDevice.LeftStickY.Value;
        }

        return 0.0f;
    }
	
    /// <summary>
    /// Gets the horizontal value of the Right Stick on the input device. (Analog Stick 2 or Joystick 2)
    /// This value ranges from -1.0 to 1.0. 
    /// </summary>
    public float RS_X()
    {
        if (iDevice != null)
        {
            return iDevice.RightStickX.Value;
        }

        return 0.0f;
    }
	
    /// <summary>
    /// Gets the vertical value of the Right Stick on the input device. (Analog Stick 2 or Joystick 2)
    /// This value ranges from -1.0 to 1.0.
    /// </summary>
    public float RS_Y()
    {
        if (iDevice != null)
        {
            return iDevice.RightStickY.Value;
        }

        return 0.0f;
    }

    /// <summary>
    /// Gets the horizontal value of the D-Pad on the input device.
    /// This value ranges from -1.0 to 1.0. 
    /// </summary>
    public float DP_X()
    {
        if (iDevice != null)
        {
            // Gives the device's D-pad reading directly; it is 0 when no device is set.
            return iDevice.DPadX;
        }

        return 0.0f;
    }
	
    /// <summary>
    /// Gets the vertical value of the D-Pad on the input device.
    /// This value ranges from -1.0 to 1.0.
    /// </summary>
    public float DP_Y()
    {
        if (iDevice != null)
        {
            return iDevice.DPadY;
        }

        return 0.0f;
    }
	
    /// <summary>
    /// Gets the left trigger axis value. 
    /// This value ranges from 0.0 to 1.0. 
    /// </summary>
    public float LT()
    {
        if (iDevice != null)
        {
            return iDevice.LeftTrigger.Value;
        }

        return 0.0f;
    }

    /// <summary>
    /// Gets the right trigger axis value. 
    /// This value ranges from 0.0 to 1.0. 
    /// </summary>
    public float RT()
    {
        if (iDevice != null)
        {
            return iDevice.RightTrigger.Value;
        }

        return 0.0f;
    }

    /// <summary>
    /// <c>PlayerControls.LT()</c> except that it checks if the trigger counts as pressed.
    /// </summary>
    public bool LT_b()
    {
        if (iDevice != null)
        {
            // Gives InControl's pressed state for the trigger rather than its raw value.
            return iDevice.LeftTrigger.IsPressed;
        }

        return false;
    }

    /// <summary>
    /// <c>PlayerControls.RT()</c> except that it checks if the trigger counts as pressed.
    /// </summary>
    public bool RT_b()
    {
        if (iDevice != null)
        {
            return iDevice.RightTrigger.IsPressed;
        }

        return false;
    }
	
    void OnDestroy()
    {
        // Drops the device reference when this object is destroyed.
        iDevice = null;
    }
}
