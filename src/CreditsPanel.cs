/*
 * Credits screen: it sets up the select and back actions the same way as the controls screen,
 * shows the game version and starts auto-scrolling. Leaving resets the scroll before returning to
 * the title screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[AddComponentMenu("Ixrebex/UI/CreditsPanel")]
public class CreditsPanel : MonoBehaviour {
	public AutoScroll scroll;
	public Text version;

	public GameObject backButton;

	void Start () {
		ObjectManager.Set_Active (backButton, false);
		GameManager.Instance.controller.SetSelectButtonMethod (null, string.Empty);
		GameManager.Instance.controller.SetBackButtonMethod (this, "Back");
		// The version label is optional, so the panel still works without one.
		if (version != null) {
			version.text = "v" + GameManager.Instance.Version;
		}
		scroll.canScroll = true;
	}

	void Update () {
		if (ControlsManager.Instance.GetB_Select ()) {
			Back ();
		}
	}

	void Back() {
		scroll.Reset ();
		GameManager.Instance.controller.TransitionToMainMenu ();
	}
}
