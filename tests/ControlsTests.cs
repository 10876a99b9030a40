/*
 * Tests the ControlsManager that Setup's registered prefab provides, through the boot, run and
 * error helpers of the World base class. Most tests boot, run one wait step so the manager has
 * assigned its players, and then check the device list, the player limits, which device each
 * player gets, input queries or rumble. Devices attached to InputManager before that step change
 * the assignment. Held keys are set with Host.Hold and take effect at the next Host.Frame.
 */
using InControl;
using UnityEngine;
using Xunit;

public class ControlsTests : World
{
    /// <summary>
    /// A device that records the motor strengths it was last given. The starting values of -1 show
    /// whether Vibrate was ever called.
    /// </summary>
    class RumbleDevice : InputDevice
    {
        public float left = -1, right = -1;

        public RumbleDevice() { Name = "Rumble"; }

        public override void Vibrate(float leftMotor, float rightMotor)
        {
            left = leftMotor;
            right = rightMotor;
        }
    }

    ControlsManager Controls()
    {
        Boot();
        Run("wait 1");
        return ControlsManager.Instance;
    }

    [Fact]
    public void DeviceListAndMaxPlayersKeptWithinOneToTen()
    {
        ControlsManager controls = Controls();
        // Setup registers four keyboard profiles, so the list holds Keyboard1 to Keyboard4 under
        // device indexes 0 to 3, and no controller.
        Assert.Equal("Input Device 0:\nKeyboard1\n\nInput Device 1:\nKeyboard2\n\nInput Device 2:\nKeyboard3\n\nInput Device 3:\nKeyboard4\n\n", controls.DeviceList());
        Assert.False(controls.AnyControllerConnected);
        // MaxPlayers is clamped to 1 to 10: 0 reads back as 1, 11 reads back as 10, and 3 is kept.
        controls.MaxPlayers = 0;
        Assert.Equal(1, controls.MaxPlayers);
        controls.MaxPlayers = 11;
        Assert.Equal(10, controls.MaxPlayers);
        controls.MaxPlayers = 3;
        Assert.Equal(3, controls.MaxPlayers);
    }

    [Fact]
    public void SetPlayerDeviceRefusesToDetachTheLastDevice()
    {
        ControlsManager controls = Controls();
        controls.SetPlayerDevice(controls.player4, -1);
        controls.SetPlayerDevice(controls.player3, -1);
        controls.SetPlayerDevice(controls.player2, -1);
        Assert.Equal("NULL", controls.player2.DeviceName);
        Assert.Equal(-1, controls.player2.DeviceIndex);

        // Players 2 to 4 are already detached, so detaching player 1 would leave no device at all.
        // The call is refused with an error, and player 1 keeps Keyboard1.
        controls.SetPlayerDevice(controls.player1, -1);
        ExpectError("ControlsManager: the last device was about to be detached.");
        Assert.Equal("Keyboard1", controls.player1.DeviceName);

        controls.SetPlayerDevice(controls.player2, 1);
        Assert.Equal("Keyboard2", controls.player2.DeviceName);
    }

    [Fact]
    public void AControllerListedAfterTheKeyboardsGoesToPlayerOne()
    {
        Boot();
        // The pad is attached before the first run, so it is listed when players are assigned. It
        // takes player 1, each keyboard moves down one player, and Keyboard4 drops out.
        InputManager.AttachDevice(new UnityInputDevice(new PadProfile()));
        Run("wait 1");
        ControlsManager controls = ControlsManager.Instance;
        Assert.Equal("Pad", controls.player1.DeviceName);
        Assert.Equal("Keyboard1", controls.player2.DeviceName);
        Assert.Equal("Keyboard3", controls.player4.DeviceName);
    }

    [Fact]
    public void MoreControllersThanPlayersFillEveryPlayer()
    {
        for (int i = 0; i < 5; i++)
            InputManager.AttachDevice(new UnityInputDevice(new PadProfile()));
        Controls();
        Assert.True(ControlsManager.Instance.players.TrueForAll(p => p.DeviceName == "Pad"));
    }

    [Fact]
    public void QueriesAskEveryPlayerAndAxesTakeTheLastNonZero()
    {
        ControlsManager controls = Controls();
        // R, D, F and V are held. Player 1 reads D as +1 on its stick but does not read R as A, so
        // the A press and the -1 stick value must both come from other players' keys.
        Host.Hold(KeyCode.R, KeyCode.D, KeyCode.F, KeyCode.V);
        Host.Frame();
        Assert.True(controls.GetA());
        Assert.True(controls.GetA_Select());
        Assert.True(controls.GetX(true));
        Assert.False(controls.GetB());
        Assert.False(controls.player1.GetA());
        Assert.Equal(1, controls.player1.LS_X());
        Assert.Equal(-1, controls.LS_X());
        Assert.Equal(0, controls.LS_Y());

        Host.Frame();
        // On the second frame the keys are still held: plain GetA now reports false, while
        // GetA(true) still reports the held key.
        Assert.False(controls.GetA());
        Assert.True(controls.GetA(true));
    }

    [Fact]
    public void SetRumbleReachesTheDeviceOnly()
    {
        ControlsManager controls = Controls();
        RumbleDevice rumble = new RumbleDevice();
        InputManager.AttachDevice(rumble);
        controls.player1.SetDevice(InputManager.Devices.Count - 1, true);
        controls.player1.SetRumble(0.2f, 0.7f);
        Assert.Equal(0.2f, rumble.left);
        Assert.Equal(0.7f, rumble.right);

        // Player 2 is detached, so its SetRumble reaches no device, and the rumble device keeps
        // 0.2.
        controls.player2.SetDevice(-1, false);
        controls.player2.SetRumble(1, 1);
        Assert.Equal(0.2f, rumble.left);
    }

    [Fact]
    public void NoCustomProfilesMeansNoDevices()
    {
        Setup.Register();
        ((GameObject)Resources.Load("Prefabs/ControlsManager")).GetComponent<ControlsManager>().customProfiles.Clear();
        new GameObject("Boot").AddComponent<GameStarter>();
        Run("wait 1");
        ExpectError("ControlsManager: There are no devices!");
        Assert.Empty(ControlsManager.Instance.players);
    }
}
