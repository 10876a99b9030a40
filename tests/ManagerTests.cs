/*
 * Exercises the game manager's scene list, the wiring from a button to a script method, the static
 * parameter getters, the menu button state and button sizing. Receiver stands in for a script that
 * a button calls. Its Take method reads an int at index 1 and a string at the default index
 * through the same GMBase getters, so one check covers both the invoke path and the parameter
 * order. Scene deletions are checked after a frame, because a destroyed Unity object only compares
 * equal to null once that frame ends.
 */
using System;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ManagerTests : World
{
    class Receiver : MonoBehaviour
    {
        public string got = string.Empty;

        void Take(object[] parameters)
        {
            // GetString with no index reads element 0; with methodParameters set to text and then
            // number, this produces "7 seven".
            got = GMBase.GetInt(parameters, 1) + " " + GMBase.GetString(parameters);
        }
    }

    [Fact]
    public void SceneRootsAreAddedDeletedAndReloadedByName()
    {
        Boot();
        Run("wait 2");
        GMBase manager = GameManager.Instance;
        Assert.Equal("Menu", manager.CurrentScene);
        // Two roots share the name A. DeleteScene("A") removes both, leaving Menu and B, so the
        // list holds 2 entries.
        GameObject a = new GameObject("A"), b = new GameObject("B"), again = new GameObject("A");
        manager.AddScene(a);
        manager.AddScene(b);
        manager.AddScene(again);
        manager.DeleteScene("A");
        Run("wait 1");
        Assert.True(a == null && again == null && b != null);
        Assert.Equal(2, manager.scenes.Count);

        // DeleteAllExcept keeps only Menu. ReloadScene then replaces the menu root with a new
        // instance, so the old reference becomes null while a fresh Menu is found and the list
        // holds just that one name.
        manager.DeleteAllExcept("Menu");
        GameObject menu = Find("Menu");
        manager.ReloadScene("Menu");
        Run("wait 2");
        Assert.True(b == null && menu == null);
        Assert.NotNull(Find("Menu"));
        Assert.Equal(new[] { "Menu" }, manager.scenes.ConvertAll(s => s.name));

        manager.DeleteAll();
        Run("wait 1");
        Assert.Null(Find("Menu"));
        Assert.Empty(manager.scenes);
        // With the list empty, reading CurrentScene throws ArgumentOutOfRangeException instead of
        // returning a value.
        Assert.Throws<ArgumentOutOfRangeException>(() => manager.CurrentScene);
    }

    [Fact]
    public void ButtonMethodsAndParametersReachTheScript()
    {
        Boot();
        GameObject go = new GameObject("Button");
        BetterButton button = go.AddComponent<BetterButton>();
        Receiver receiver = go.AddComponent<Receiver>();
        IntParameter number = go.AddComponent<IntParameter>();
        number.number = 7;
        StringParameter text = go.AddComponent<StringParameter>();
        text.text = "seven";
        // The string is element 0 and the int is element 1, matching the indices Take reads.
        button.methodParameters = new UnityEngine.Object[] { text, number };
        Run("wait 1");

        bool other = false;
        // SetButtonMethod replaces the click listeners, so the listener added beforehand never
        // runs; a null button is accepted without an exception.
        button.uiButton.onClick.AddListener(() => other = true);
        GameManager.Instance.SetButtonMethod(button, receiver, "Take");
        GameManager.Instance.SetButtonMethod(null, receiver, "Take");
        button.uiButton.onClick.Invoke();
        Assert.False(other);
        Assert.Equal("7 seven", receiver.got);

        // A method name with no receiver logs an error instead of throwing.
        button.methodToInvoke = "Missing";
        button.InvokeMethod();
        ExpectError("SendMessage Missing has no receiver!");
    }

    [Fact]
    public void ParameterGettersReadTheirComponentsAndEmptyArrays()
    {
        Boot();
        GameObject go = new GameObject("Parameters");
        FloatParameter number = go.AddComponent<FloatParameter>();
        number.number = 2.5f;
        BoolParameter flag = go.AddComponent<BoolParameter>();
        flag.state = true;
        // Reading an int from a FloatParameter throws InvalidCastException rather than converting
        // the value.
        object[] parameters = { number, flag };
        Assert.Equal(2.5f, GMBase.GetFloat(parameters));
        Assert.True(GMBase.GetBool(parameters, 1));
        Assert.Throws<InvalidCastException>(() => GMBase.GetInt(parameters));

        // Empty and null arrays both give defaults: 0, an empty string, false.
        object[] empty = new object[0];
        Assert.Equal(0, GMBase.GetInt(empty));
        Assert.Equal(0, GMBase.GetFloat(null));
        Assert.Equal(string.Empty, GMBase.GetString(empty));
        Assert.False(GMBase.GetBool(empty));
    }

    [Fact]
    public void MenuButtonStateShowsTheControllerPromptAndTheTextAlpha()
    {
        // With a pad attached, the A prompt shows the controller image and no keyboard image
        // exists.
        InputManager.AttachDevice(new UnityInputDevice(new PadProfile()));
        ToTitle();
        BetterButton a = GameManager.Instance.controller.aButton;
        Assert.Equal("Btn_Controller", a.uiButton.image.name);
        Assert.Null(Find("Btn_Keyboard"));

        // With overrideAlpha on, the active text alpha comes from fActiveAlpha; the inactive state
        // uses 0.5 and also turns interaction off.
        GameManager.Instance.overrideAlpha = true;
        GameManager.Instance.fActiveAlpha = 0.8f;
        GameManager.Instance.SetMenuButtonState(a, true);
        Assert.Equal(0.8f, a.uiText.color.a);
        GameManager.Instance.SetMenuButtonState(a, false);
        Assert.Equal(0.5f, a.uiText.color.a);
        Assert.False(a.IsInteractable);
    }

    [Fact]
    public void UpdateRectSizeTakesTheImageSize()
    {
        Boot();
        GameObject go = new GameObject("Button");
        BetterButton button = go.AddComponent<BetterButton>();
        GameObject label = new GameObject("Label");
        label.transform.parent = go.transform;
        label.AddComponent<RectTransform>();
        label.AddComponent<Text>();
        GameObject picture = new GameObject("Picture");
        picture.AddComponent<RectTransform>().sizeDelta = new Vector2(120, 40);
        button.UpdateButtonImage(picture.AddComponent<Image>());

        // Both the button and its label child take the image's sizeDelta; once the image is
        // cleared, the label collapses to zero size.
        button.UpdateRectSize();
        Assert.Equal(new Vector2(120, 40), go.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector2(120, 40), label.GetComponent<RectTransform>().sizeDelta);
        button.UpdateButtonImage(null);
        button.UpdateRectSize();
        Assert.Equal(new Vector2(0, 0), label.GetComponent<RectTransform>().sizeDelta);
    }
}
