/*
 * Checks what Boot sets up before the first frame: the game and controls managers, and four
 * keyboard devices. After that frame come the version, four player objects under the controls
 * manager bound to Keyboard1 to Keyboard4, and the menu, which only appears once the frame has
 * run.
 */
using InControl;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void BootStartsTheManagersAndAsksForTheMenu()
    {
        Boot();
        Assert.NotNull(Find("_GameManager").GetComponent<GameManager>());
        Assert.NotNull(Find("_ControlsManager").GetComponent<ControlsManager>());
        Assert.Equal(new[] { "Keyboard1", "Keyboard2", "Keyboard3", "Keyboard4" }, InputManager.Devices.ConvertAll(d => d.Name));
        Assert.Null(Find("Menu"));

        Run("wait 1");
        Assert.Equal("1.0.2", GameManager.Instance.Version);
        for (int i = 1; i <= 4; i++)
        {
            PlayerControls player = Find("_Player" + i).GetComponent<PlayerControls>();
            Assert.Equal("_ControlsManager", player.transform.parent.name);
            Assert.Equal("Keyboard" + i, player.DeviceName);
            Assert.False(player.DeviceIsController);
        }
        Assert.NotNull(Find("Menu"));
    }
}
