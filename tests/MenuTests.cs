/*
 * Checks the title menu: the intro logo fade, stick navigation over the title buttons, the
 * Controls and Credits panels with Escape back, and Quit. ActivePanels joins the names of the
 * active panels with commas, so an empty string means none is up and a single name means exactly
 * that panel is up. Tests tell which button is selected by comparing Highlight's y with that
 * button's position. AssertPrompt checks a prompt's text alpha, whether it can be clicked, and
 * that the keyboard image is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    static MenuController Menu { get { return GameManager.Instance.controller; } }

    static string ActivePanels()
    {
        return string.Join(",", Menu.panelManager.panels.FindAll(p => p.activeSelf).ConvertAll(p => p.name));
    }

    static Vector3 Highlight { get { return Menu.nav.buttonHighlight.position; } }

    static void AssertPrompt(BetterButton button, float alpha, bool interactable)
    {
        Assert.Equal(alpha, button.GetComponentInChildren<Text>().color.a);
        Assert.Equal(interactable, button.GetComponent<Button>().interactable);
        Assert.Equal("Btn_Keyboard", button.GetComponent<Button>().image.name);
    }

    [Fact]
    public void IntroFadesTheLogoInAndOutThenShowsTheTitle()
    {
        Boot();
        // For the first 62 frames after boot nothing is shown and navigation is off.
        Run("wait 62");
        Assert.Equal(0, Menu.teamLogo.color.a);
        Assert.Equal("", ActivePanels());
        Assert.False(Menu.nav.canUse);

        float top = 0;
        // Across the next 240 frames the logo and its text fade in step, reaching full opacity and
        // starting back down; the last alpha is still above zero.
        for (int i = 0; i < 240; i++)
        {
            Run("wait 1");
            top = System.Math.Max(top, Menu.teamLogo.color.a);
            Assert.Equal(Menu.teamLogo.color.a, Menu.logoText.color.a);
        }
        Assert.Equal(1, top);
        Assert.True(Menu.teamLogo.color.a > 0);
        // After Return and 60 more frames the logo is clear and the title is the only active
        // panel, with A live at full alpha and B greyed out and disabled.
        Run("Return", "wait 60");

        Assert.Equal(0, Menu.teamLogo.color.a);
        Assert.Equal("TitleScreen", ActivePanels());
        Assert.True(Menu.nav.canUse);
        AssertPrompt(Menu.aButton, 1, true);
        AssertPrompt(Menu.bButton, 0.5f, false);
        Assert.NotNull(Find("Menu"));
        Assert.Null(Find(GameManager.STAR_FOX));
    }

    [Fact]
    public void StickMovesTheHighlightWrappingAndReturnInvokesItsButton()
    {
        ToTitle();
        Assert.Equal(Find("Play").transform.position.y, Highlight.y);
        // From Play, W wraps up to Quit at the bottom of the list.
        Run("W", "wait 6");
        Assert.Equal(Find("Quit").transform.position.y, Highlight.y);
        // From Quit, the first S wraps to Play and the immediate second S is ignored; after a
        // 6-frame wait, another S reaches Controls, directly below Play.
        Run("S", "S", "wait 6", "S");
        Assert.Equal(Find("Controls").transform.position.y, Highlight.y);
        // The A prompt's method follows the highlighted button.
        Assert.Equal("Controls", Menu.aButton.methodToInvoke);

        // Return turns navigation off at once, and the Controls panel replaces the title within 20
        // frames.
        Run("Return");
        Assert.False(Menu.nav.canUse);
        Run("wait 20");
        Assert.Equal("Controls_Panel", ActivePanels());
    }

    [Fact]
    public void ControlsPanelAndBackWithEscape()
    {
        ToTitle();
        Run("S", "Return", "wait 20");
        Assert.Equal("Controls_Panel", ActivePanels());
        Assert.False(Menu.nav.canUse);
        AssertPrompt(Menu.aButton, 0.5f, false);
        AssertPrompt(Menu.bButton, 1, true);

        // Escape from the panel restores the title, navigation and the A prompt.
        Run("Escape", "wait 20");
        Assert.Equal("TitleScreen", ActivePanels());
        Assert.True(Menu.nav.canUse);
        AssertPrompt(Menu.aButton, 1, true);

        Vector3 before = Highlight;
        // A second Escape on the title changes nothing: the highlight stays put and the menu stays
        // loaded.
        Run("Escape", "wait 20");
        Assert.Equal("TitleScreen", ActivePanels());
        Assert.True(Menu.nav.canUse);
        Assert.Equal(before, Highlight);
        Assert.NotNull(Find("Menu"));
    }

    [Fact]
    public void CreditsScrollWithTheVersionAndEscapeResetsThem()
    {
        ToTitle();
        // Play, then two moves down with a wait between them, lands on Credits.
        Run("S", "wait 6", "S", "Return", "wait 20");
        Assert.Equal("Credits_Panel", ActivePanels());
        CreditsPanel credits = Find("Credits_Panel").GetComponent<CreditsPanel>();
        Assert.Equal("v1.0.2", credits.version.text);
        ScrollRect view = credits.scroll.scrollView;
        // The view scrolls down over time: verticalNormalizedPosition starts at 1 for the top and
        // keeps falling.
        Run("wait 30");
        float first = view.verticalNormalizedPosition;
        Run("wait 30");
        Assert.True(first < 1 && view.verticalNormalizedPosition < first);

        // Escape snaps the scroll back to the top and stops it at once; the title returns within
        // 20 frames.
        Run("Escape");
        Assert.Equal(1, view.verticalNormalizedPosition);
        Assert.False(credits.scroll.canScroll);
        Run("wait 20");
        Assert.Equal("TitleScreen", ActivePanels());
        Assert.True(Menu.nav.canUse);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        ToTitle();
        // W from Play wraps to Quit. Return sets the host's quitting flag, after which frames stop
        // advancing, so the frame count is unchanged after a wait.
        Run("W", "Return");
        Assert.True(Host.IsQuitting);
        int frame = Time.frameCount;
        Run("wait 10");
        Assert.Equal(frame, Time.frameCount);
    }
}
