using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controls manager class to handle our custom <c>InputManager</c> and the dynamic setup of players.
/// </summary>
[AddComponentMenu("Ixrebex/Utils/Input/ControlsBase")]
public class ControlsBase : Singleton<ControlsBase> 
{
    static bool loaded;
    /// <summary>
    /// Guarded by a static flag, so only the first call names the singleton and runs Awake; later
    /// calls do nothing.
    /// </summary>
    public static void Begin()
    {
        if (loaded == true) 
		{
			return;
		}
		loaded = true;
		Singleton<ControlsBase>.singletonName = "ControlsManager";
        // Awake is public so it can be run here by hand. Unity can also call it as a message,
        // which is why Awake checks for existing profiles before attaching any.
        Singleton<ControlsBase>.Instance.Awake();
    }
	
    [System.Serializable]
    private class DeviceData
    {
		public int deviceIndex;
		public bool isController;
		public string name = string.Empty;
		public int customIndex = -1;
    }
    
    public InControl.InControlManager inControlManager;
    /// <summary>
    /// The string prefix of the custom profiles you need to dynamically add.
    /// </summary>
    public string customProfilePrefix = "Keyboard";

    /// <summary>
    /// The max player number, <c>iMaxPlayers</c> needs to be set before <c>ControlsManager</c> <c>Start()</c> method is called.
    /// </summary>
    public int iMaxPlayers = 4;
    /// <summary>
    /// The list of strings to be added to our custom <c>InputManager</c>
    /// That is, <c>InControl.InputDevice</c>.
    /// </summary>
    public List<string> customProfiles = new List<string>();

    private List<PlayerControls> mPlayers = new List<PlayerControls>();
    private int iControllers = 0;
    private bool bUseXInput = false;
    private bool bAnyControllerConnected = false;
	
	private List<DeviceData> dData = new List<DeviceData>();
    /// <summary>
    /// The <c>iMaxPlayers</c> property, kept between 1 and 10.
    /// From within your code, you can call <code>ControlsManager.Instance.MaxPlayers = number;</code>.
    /// </summary>
    public int MaxPlayers 
    {
        get { return iMaxPlayers; }
        set 
        { 
            if (value < 1) 
			{ 
				iMaxPlayers = 1; 
			}
            else if (value > 10) 
			{ 
				iMaxPlayers = 10; 
			}
            else 
			{ 
				iMaxPlayers = value; 
			}
        }
    }
    /// <summary>
    /// Check if any devices or controllers are connected.
    /// </summary>
    /// <value>If it returns true, there are devices connected. If false, there are no devices connected.</value>
    public bool AnyControllerConnected 
    {
        get { return bAnyControllerConnected; }
        set { bAnyControllerConnected = value; }
    }
    /// <summary>
    /// Get the custom <c>InControl.InputDevice</c> through your own <c>ControlsManager</c> instance.
    /// This is so that you may hook up your own GetXXX() method to get specific ones.
    /// </summary>
    /// <value>The current custom <c>InControlManager</c></value>
    public InControl.InControlManager InControl 
    {
        get 
        {
			if (inControlManager == null) 
            {
				Debug.LogWarning("ControlsManager: Manually adding InControlManager component");
				gameObject.AddComponent<InControl.InControlManager>();
				inControlManager = gameObject.GetComponent<InControl.InControlManager>();
			} 
			
			return inControlManager; 
		}
    }
	/// <summary>
    /// Determines whether to use XInput or not.
    /// 
    /// Windows only! If you are not using Windows as a target platform, then you don't need this.
    /// This is a Windows only issue with regards to what type of input device an Xbox360 controller connected through a
    /// USB cable is being sent as. Microsoft provides this issue with there XInput protocol. You can either enable or disable this variable.
    /// If you encounter a problem with 5 or more controllers, disable this and that device number will be converted to a different device filed that can allow you to have 5 or more.
    /// If you are fine with only 4 controllers, then you can disable this if its enabled and enable it if it is disabled. Either should work just fine.
    /// </summary>
    public bool UseXInput 
    {
        get { return bUseXInput; }
		set { bUseXInput = value; }
    }
	/// <summary>
    /// A generic list of our PlayerControls. 
    /// Returns a list of <c>PlayerControls</c> with info about the player and the device they are using depict by its <c>PlayerControls.index</c> and <c>PlayerControls.DeviceIndex</c>.
    /// </summary>
    public List<PlayerControls> players { get { return mPlayers; } }
	
    /// <summary>
    /// Access Player 1's <c>PlayerControls</c>
    /// Returns a <c>PlayerControls</c> of <c>PlayerControls.index</c> if between 1 and <c>MaxPlayer</c>
    /// </summary>
    public PlayerControls player1 { get { return (mPlayers.Count > 0)? mPlayers[0] : null; } }
    /// <summary>
    /// Access Player 2's <c>PlayerControls</c>
    /// Returns a <c>PlayerControls</c> of <c>PlayerControls.index</c> if between 1 and <c>MaxPlayer</c>
    /// </summary>
    public PlayerControls player2 { get { return (mPlayers.Count > 1)? mPlayers[1] : null; } }
    /// <summary>
    /// Access Player 3's <c>PlayerControls</c>
    /// Returns a <c>PlayerControls</c> of <c>PlayerControls.index</c> if between 1 and <c>MaxPlayer</c>
    /// </summary>
    public PlayerControls player3 { get { return (mPlayers.Count > 2)? mPlayers[2] : null; } }
    /// <summary>
    /// Access Player 4's <c>PlayerControls</c>
    /// Returns a <c>PlayerControls</c> of <c>PlayerControls.index</c> if between 1 and <c>MaxPlayer</c>
    /// </summary>
    public PlayerControls player4 { get { return (mPlayers.Count > 3)? mPlayers[3] : null; } }
	
	public void Awake()
    {
        // Profiles are attached only when the InControl manager has none yet, so a second Awake
        // does not attach duplicate devices.
        if (InControl != null && InControl.customProfiles.Count == 0)
        {
            if (customProfiles.Count > 0) { Debug.LogWarning("ControlsManager: Manually attaching custom profiles to InputManager."); }
            for (int i = 0; i < customProfiles.Count; i++)
            {
                // Type.GetType resolves only full type names, and types outside the calling
                // assembly need an assembly-qualified name. An unresolved name attaches no device,
                // but it is still added to the manager's profile list below.
                System.Type type = System.Type.GetType(customProfiles[i]);
                if (type != null)
                {
                    var controlsInstance = System.Activator.CreateInstance(type) as InControl.UnityInputDeviceProfile;
                    global::InControl.InputManager.AttachDevice(new InControl.UnityInputDevice(controlsInstance));
                }

                InControl.customProfiles.Add(customProfiles[i]);
            }
        }
    }
	
    void Start()
    {
        if (MaxPlayers <= 0)
        {
            Debug.LogError("ControlsManager: MaxPlayers is 0 or less than 0. You need at least 1 player!");
            return;
        }

        if (MaxPlayers > 10)
        {
            Debug.LogError("ControlsManager: MaxPlayers is greater than 10. We only support a maximum of 10!");
            return;
        }

        if (InControl != null)
        {
            InControl.enableXInput = bUseXInput;
        }

        for (int i = 0; i < global::InControl.InputManager.Devices.Count; i++)
        {
            // A device counts as a keyboard-style profile when its name contains
            // customProfilePrefix; every other device counts as a controller and adds to
            // iControllers.
            if (global::InControl.InputManager.Devices[i].Name.Contains(customProfilePrefix)) 
			{ 
				dData.Add(AddDeviceData(i, global::InControl.InputManager.Devices[i].Name, false)); 
			}
            else
            {
                iControllers++;
                dData.Add(AddDeviceData(i, global::InControl.InputManager.Devices[i].Name, true));
                if (!AnyControllerConnected) { AnyControllerConnected = true; }
            }
        }

        if (dData.Count == 0) 
		{
			Debug.LogError("ControlsManager: There are no devices! Did you forget to add your custom profiles?"); 
			return; 
		}

        // Players are numbered from 1, while mPlayers is indexed from 0: mPlayers[0] has index 1.
        for (int i = 1; i <= MaxPlayers; i++)
        {
            mPlayers.Add(AddInput(i));
        }

        // Controllers are paired in device order: the n-th controller in dData goes to
        // mPlayers[n], up to MaxPlayers, wherever profile devices stand between them.
        int paired = 0;
        for (int i = 0; i < dData.Count && paired < MaxPlayers; i++)
        {
            if (dData[i].isController && mPlayers[paired].iDevice == null)
            {
                mPlayers[paired++].SetDevice(dData[i].deviceIndex, true);
            }
        }

        if (InControl.customProfiles.Count == 0)
        {
            Debug.LogWarning("ControlsManager: InControlManager has no custom profiles.");
            return;
        }

        // A device's customIndex is the position of a profile whose name contains the device name.
        // When several profiles match, the last one wins.
        for (int i = 0; i < dData.Count; i++)
        {
            for (int j = 0; j < InControl.customProfiles.Count; j++)
            {
                if (InControl.customProfiles[j].Contains(dData[i].name))
                {
                    dData[i].customIndex = j;
                }
            }
        }

        // Collects dData positions ordered by profile index 0..MaxPlayers-1. Devices whose profile
        // index is MaxPlayers or higher, or that match no profile, are left out.
        List<int> deviceSetNumbers = new List<int>();
        for (int i = 0; i < MaxPlayers; i++)
        {
            for (int j = 0; j < dData.Count; j++)
            {
                if (dData[j] != null)
                {
                    if (dData[j].customIndex == i)
                    {
                        deviceSetNumbers.Add(j);
                    }
                }
            }
        }

        for (int i = 0; i < MaxPlayers; i++)
        {
            // Only players still without a device after the controller pass get a profile device.
            // The offset by iControllers lines the list up with the players left after the
            // controllers.
            if (mPlayers[i].iDevice == null && deviceSetNumbers.Count > 0)
            {
                if (i - iControllers < deviceSetNumbers.Count)
                {
                    mPlayers[i].SetDevice(deviceSetNumbers[i - iControllers], false);
                }
                else
                {
					Debug.LogWarning("ControlsManager: There are not enough devices so Player " + mPlayers[i].index + " does not have one.");
                } 
            }
        }

        deviceSetNumbers.Clear();
    }

    /// <summary>
    /// Loads the PlayerControls prefab when there is one; otherwise builds a bare object with the
    /// component. Either way the object is parented under this manager, so destroying the manager
    /// takes it too.
    /// </summary>
    private PlayerControls AddInput(int index)
    {
        GameObject go = default(GameObject);
        Object resource = ObjectManager.LoadResource("Prefabs/", "PlayerControls");

        if (resource != null)
        {
            go = Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;
            go.name = "_Player" + index;
            go.transform.parent = transform;
        }
        else
        {
            go = new GameObject("_Player" + index);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.AddComponent<PlayerControls>();
        }

        PlayerControls pControls = go.GetComponent<PlayerControls>();
        pControls.index = index;

        return pControls;
    }

    private DeviceData AddDeviceData(int index, string name, bool isController)
    {
        return new DeviceData { deviceIndex = index, name = name, isController = isController };
    }
	
    public string DeviceList()
    {
        string deviceList = string.Empty;
        for (int i = 0; i < dData.Count; i++) 
		{ 
			deviceList += "Input Device " + dData[i].deviceIndex + ":\n" + dData[i].name + "\n\n"; 
		}

        return deviceList;
    }
    public void SetPlayerDevice(PlayerControls player, int deviceIndex)
    {
        int playerCount = 0;
        for (int i = 0; i < mPlayers.Count; i++)
        {
            // Counts players that currently have no device (DeviceIndex -1), before this change is
            // applied.
            if (mPlayers[i].DeviceIndex == -1)
            {
                playerCount += 1;
            }
        }

        // Refuses a detach (-1) once at most one player still holds a device. With 4 players
        // and 2 already detached, 2 > 2 is false and the call goes ahead; with 3 detached it is
        // refused. Giving a device is never refused.
        if (deviceIndex == -1 && playerCount > (mPlayers.Count - 2)) //disabled devices are more or equal to (Max Players - 1);
        {
            Debug.LogError("ControlsManager: the last device was about to be detached. You need at least one active device!");
            return;
        }

        // deviceIndex is used here as a position in dData, and is passed to SetDevice as a
        // position in InputManager.Devices; Start fills dData in that same order.
        player.SetDevice(deviceIndex, (deviceIndex == -1) ? false : dData[deviceIndex].isController);
    }

    public bool ControllerQuit()
    {
        if (QuitSequence())
        {
            return true;
        }
        return false;
    }

    private bool QuitSequence()
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null)
            {
                // Returns on the first non-null player, so only that player's triggers and Select
                // are tested. A trigger must be fully pressed (>= 1) while Select is tapped.
                return (((mPlayers[i].LT() >= 1) || (mPlayers[i].RT() >= 1)) && mPlayers[i].GetSelect());
            }
        }

        return false;
    }
	
    /// <summary>
    /// The button queries below are true when any player's device reports the button.
    /// </summary>
    public bool GetA_Select()
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetA_Select())
            {
                return true;
            }
        }
        return false;
    }
	
    public bool GetB_Select()
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetB_Select())
            {
                return true;
            }
        }
        return false;
    }

    public bool GetA()
    {
        return GetA(false);
    }

    public bool GetA(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetA(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetB()
    {
        return GetB(false);
    }

    public bool GetB(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetB(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetX()
    {
        return GetX(false);
    }

    public bool GetX(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetX(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetY()
    {
        return GetY(false);
    }

    public bool GetY(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetY(isHeld))
            {
                return true;
            }
        }
        return false;
    }
	
    public bool GetStart()
    {
        return GetStart(false);
    }

    public bool GetStart(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetStart(isHeld))
            {
                return true;
            }
        }
        return false;
    }
	
    public bool GetSelect()
    {
        return GetSelect(false);
    }

    public bool GetSelect(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetSelect(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetLB()
    {
        return GetLB(false);
    }

    public bool GetLB(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetLB(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetRB()
    {
        return GetRB(false);
    }

    public bool GetRB(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetRB(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetLS()
    {
        return GetLS(false);
    }

    public bool GetLS(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetLS(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    public bool GetRS()
    {
        return GetRS(false);
    }

    public bool GetRS(bool isHeld)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null && mPlayers[i].GetRS(isHeld))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The axis queries below return the value of the last player, in list order, whose reading is
    /// non-zero. With no device or no input they give 0.
    /// </summary>
    public float LS_X()
    {
        float x = 0;
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null)
            {
                if (mPlayers[i].LS_X() != 0) { x = mPlayers[i].LS_X(); }
            }
        }
        return x;
    }

    public float LS_Y()
    {
        float y = 0;
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null)
            {
                if (mPlayers[i].LS_Y() != 0) { y = mPlayers[i].LS_Y(); }
            }
        }
        return y;
    }

    public float RS_X()
    {
        float x = 0;
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null)
            {
                if (mPlayers[i].RS_X() != 0) { x = mPlayers[i].RS_X(); }
            }
        }
        return x;
    }

    public float RS_Y()
    {
        float y = 0;
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null)
            {
                if (mPlayers[i].RS_Y() != 0) { y = mPlayers[i].RS_Y(); }
            }
        }
        return y;
    }

    public float DP_X()
    {
        float x = 0;
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null)
            {
                if (mPlayers[i].DP_X() != 0) { x = mPlayers[i].DP_X(); }
            }
        }
        return x;
    }

    public float DP_Y()
    {
        float y = 0;
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != null)
            {
                if (mPlayers[i].DP_Y() != 0) { y = mPlayers[i].DP_Y(); }
            }
        }
        return y;
    }

    /// <summary>
    /// Destroys each player's GameObject, so PlayerControls references kept elsewhere point at
    /// destroyed objects afterwards.
    /// </summary>
    protected override void OnDestroy()
    {
        dData.Clear();
        for (int i = 0; i < mPlayers.Count; i++)
        {
            Destroy(mPlayers[i].gameObject);
        }
        mPlayers.Clear();
    }
}
