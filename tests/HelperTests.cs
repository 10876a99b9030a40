/*
 * Tests helper behaviours on objects made after booting: the bar value interpolator, the credits
 * auto scroll, and the components that register scenes, the audio listener and background cameras
 * with GameManager. Each assertion reads the state after a given number of World wait steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : World
{
    [Fact]
    public void BarMovesTowardItsAmountAndSnapsOrJumpsAtOnce()
    {
        Boot();
        GameObject go = new GameObject("Bar");
        // The object starts inactive, so bar, amount and speed are all set before the behaviour
        // wakes. On activation the bar jumps straight to 0.5.
        go.SetActive(false);
        BarValueInterpolator bar = go.AddComponent<BarValueInterpolator>();
        bar.bar = go.AddComponent<Slider>();
        bar.amount = 0.5f;
        bar.speed = 0.1f;
        go.SetActive(true);
        Assert.Equal(0.5f, bar.bar.value);

        bar.amount = 0.75f;
        Run("wait 1");
        // Moving up at 0.1 per wait step, 0.5 becomes 0.6. Two more steps would overshoot 0.75, so
        // the bar stops on it.
        Assert.Equal(0.6f, bar.bar.value, 4);
        Assert.True(bar.BarAnimating());
        Run("wait 2");
        Assert.Equal(0.75f, bar.bar.value);
        Assert.False(bar.BarAnimating());

        bar.amount = 0.3f;
        Run("wait 4");
        // Going down from 0.75, four steps take off 0.4 and reach 0.35. The fifth step stops at
        // 0.3 rather than passing it.
        Assert.Equal(0.35f, bar.bar.value, 4);
        Run("wait 1");
        Assert.Equal(0.3f, bar.bar.value);

        bar.Instant(0.9f);
        Run("wait 1");
        Assert.Equal(0.9f, bar.bar.value);
        Assert.False(bar.BarAnimating());
    }

    [Fact]
    public void AutoScrollWrapsToTheTopAndResets()
    {
        Boot();
        GameObject go = new GameObject("Scroll");
        AutoScroll scroll = go.AddComponent<AutoScroll>();
        scroll.scrollView = go.AddComponent<ScrollRect>();
        scroll.speedModifier = 15;
        Run("wait 1");
        scroll.canScroll = true;
        Run("wait 3");
        // With scrolling turned on, the view reaches halfway after three steps. The position then
        // reaches 1, and the view is back at the top, at 1.
        Assert.Equal(0.5f, scroll.scrollView.verticalNormalizedPosition, 4);
        Run("wait 1");
        Assert.Equal(1, scroll.position);
        Run("wait 1");
        Assert.Equal(1, scroll.scrollView.verticalNormalizedPosition);

        Run("wait 1");
        scroll.Reset();
        Assert.Equal(1, scroll.scrollView.verticalNormalizedPosition);
        Run("wait 2");
        Assert.Equal(1, scroll.scrollView.verticalNormalizedPosition);
    }

    [Fact]
    public void SceneListenerAndCameraHandlersRegisterWithTheManager()
    {
        ToTitle();
        GameObject camera = Find("Main Camera");
        Assert.Contains(Find("Menu"), GameManager.Instance.scenes);
        Assert.Same(camera.GetComponent<AudioListener>(), GameManager.Instance.listener);
        Assert.Equal(CameraClearFlags.SolidColor, camera.GetComponent<Camera>().clearFlags);
        // The menu camera's handler sets SolidColor and leaves bgCamera empty, while the BG_Camera
        // made below becomes bgCamera with Skybox.
        Assert.Null(GameManager.Instance.bgCamera);

        GameObject extra = new GameObject("Extra");
        extra.AddComponent<AddSceneOnLoad>();
        extra.AddComponent<AudioListenerHandler>();
        GameObject background = new GameObject("BG_Camera");
        Camera bg = background.AddComponent<Camera>();
        background.AddComponent<BGCameraHandler>();
        Run("wait 1");
        Assert.Contains(extra, GameManager.Instance.scenes);
        // The manager already holds the menu camera's listener, so this handler adds no
        // AudioListener. Once listener is cleared, the next handler adds one and the manager takes
        // it.
        Assert.Null(extra.GetComponent<AudioListener>());
        Assert.Same(bg, GameManager.Instance.bgCamera);
        Assert.Equal(CameraClearFlags.Skybox, bg.clearFlags);

        GameManager.Instance.listener = null;
        GameObject other = new GameObject("Other");
        other.AddComponent<AudioListenerHandler>();
        Camera otherCamera = other.AddComponent<Camera>();
        other.AddComponent<BGCameraHandler>();
        Run("wait 1");
        Assert.Same(other.GetComponent<AudioListener>(), GameManager.Instance.listener);
        Assert.Equal(CameraClearFlags.Skybox, otherCamera.clearFlags);
    }
}
