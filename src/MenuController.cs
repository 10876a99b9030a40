/*
 * Drives the main menu. On a fresh load it fades a team logo in, holds it, then fades it out, and
 * then enables navigation and shows the title screen. When skipMenuIntro is set it jumps straight
 * to that point. After the intro an A select press invokes the highlighted button, and the
 * on-screen buttons are rebound each frame. The controls and credits panels take over the back
 * button and call TransitionToMainMenu to return.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

[AddComponentMenu("Ixrebex/UI/MenuController")]
public class MenuController : MonoBehaviour {

	// Navigation
	public MenuNavigation nav;
	public UIPanelManager panelManager;

	public Image teamLogo;
	public Text logoText;

	public BetterButton aButton;
	public BetterButton bButton;

	float alpha = 0.0f;
	Color logoColour;
	Color logoTextColour;
	bool canChangeAlpha = false;

	bool increaseAlpha = true;
	bool waiting = true;

	void Awake() {
		GMBase.Begin ();
		ControlsBase.Begin();
		GameManager.Instance.canQuit = false;
		// Stops the track LevelController starts, since this menu is loaded again when a level
		// ends.
		SoundManager.Instance.Stop ("SpaceAdventure");
	}

	// Use this for initialization
	void Start () {
		GameManager.Instance.controller = this;

		ScreenButtonState (false);

		// Logo and text keep their colour but start fully transparent, at alpha 0.
		logoColour = new Color (teamLogo.color.r, teamLogo.color.g, teamLogo.color.b, alpha);
		teamLogo.color = logoColour;
		logoTextColour = new Color (logoText.color.r, logoText.color.g, logoText.color.b, alpha);
		logoText.color = logoTextColour;

		if (GameManager.Instance.skipMenuIntro) {
			IntroFinished ();
			// The flag is consumed, so a later menu load plays the intro again.
			GameManager.Instance.skipMenuIntro = false;
		} else {
			nav.canUse = false;
			StartCoroutine (AlphaFade ());
		}
	}

	IEnumerator AlphaFade() {
		yield return new WaitForSeconds(1.0f);
		// The fade starts one second after Start.
		canChangeAlpha = true;
	}

	void Wait(float seconds) {
		StartCoroutine (WaitFor (seconds));
	}

	IEnumerator WaitFor(float seconds) {
		yield return new WaitForSeconds (seconds);
		// Reverses the fade. Example: at 0.52 per second the fade-in takes about 1.9 s, alpha
		// holds at 1 for about 1 s, then it falls for about 1.9 s.
		increaseAlpha = false;
	}

	// Update is called once per frame
	void Update () {
		if (canChangeAlpha) {
			TeamLogoFade ();
		}
		if (!waiting) {
			CheckInput();
			UpdateButtons ();
		}
	}

	void TeamLogoFade() {
		if (increaseAlpha) {
			alpha += (Time.smoothDeltaTime * 0.52f);
		}
		else {
			alpha -= (Time.smoothDeltaTime * 0.52f);
		}
		if (alpha >= 1.0f) {
			alpha = 1.0f;
			Wait (1.0f);
		}
		// Dropping below zero ends the intro, and IntroFinished clears canChangeAlpha, so this
		// branch runs once.
		if (alpha < 0.0f) {
			alpha = 0.0f;
			Wait (1.0f);
			IntroFinished ();
		}
		logoColour = new Color (teamLogo.color.r, teamLogo.color.g, teamLogo.color.b, alpha);
		teamLogo.color = logoColour;
		logoTextColour = new Color (logoText.color.r, logoText.color.g, logoText.color.b, alpha);
		logoText.color = logoTextColour;
	}

	void CheckInput() {
		// nav.canUse is false while a sub-panel is open, so A does nothing there.
		if (ControlsManager.Instance.GetA_Select() && nav.canUse) {
			nav.InvokeCurrentButton ();
		}
	}

	void UpdateButtons() {
		if (nav.canUse) {
			// The select target follows the highlighted entry every frame, and back is unbound on
			// the title screen.
			SetSelectButtonMethod (this, nav.GetCurrentButtonMethod ());
			SetBackButtonMethod (null, string.Empty);
		}
	}

	public void IntroFinished() {
		// Clearing waiting opens the input path in Update. Start calls this directly when skipping
		// the intro.
		waiting = false;
		nav.canUse = true;
		ScreenButtonState (true);
		SetState (aButton, true);
		SetState (bButton, false);
		panelManager.BringInImmediate ("TitleScreen");
		if (canChangeAlpha) {
			canChangeAlpha = false;
		}
	}

	public void Play() {
		// canQuit is turned on only when leaving for the level. Awake turns it off again on
		// return.
		GameManager.Instance.canQuit = true;
		GameManager.Instance.LoadAndDelete (GameManager.STAR_FOX, GMBase.MENU);
	}

	public void Controls() {
		// Locks navigation and swaps the active on-screen button from A to B. The opened panel's
		// Start then binds B to its Back.
		nav.canUse = false;
		panelManager.BringIn ("Controls_Panel");
		SetState (aButton, false);
		SetState (bButton, true);
	}

	public void Credits() {
		nav.canUse = false;
		panelManager.BringIn ("Credits_Panel");
		SetState (aButton, false);
		SetState (bButton, true);
	}

	public void Quit() {
		Application.Quit ();
	}

	public void TransitionToMainMenu() {
		// Reverse of Controls and Credits: navigation and A come back, and B is turned off.
		nav.canUse = true;
		SetState (aButton, true);
		SetState (bButton, false);
		panelManager.BringIn ("TitleScreen");
	}

	public void ScreenButtonState(bool state) {
		// The null checks let the menu run without on-screen buttons.
		if (aButton != null) { ObjectManager.Set_Active(aButton.gameObject, state); }
		if (bButton != null) { ObjectManager.Set_Active(bButton.gameObject, state); }
	}

	public void SetState(BetterButton button, bool state) {
		GameManager.Instance.SetMenuButtonState (button, state);
	}

	public void SetSelectButtonMethod(MonoBehaviour script, string method) {
		// Binds by script and method name. The panels pass null and an empty name to clear a
		// binding.
		GameManager.Instance.SetButtonMethod (aButton, script, method);
	}

	public void SetBackButtonMethod(MonoBehaviour script, string method) {
		GameManager.Instance.SetButtonMethod (bButton, script, method);
	}

	void OnDestroy() {
		StopAllCoroutines ();
	}
}
