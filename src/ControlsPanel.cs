/*
 * Controls screen: on Start it hides its back button, clears the select action and binds the back
 * action to Back. Each frame a B select press also returns to the title screen through the menu
 * controller.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/UI/ControlsPanel")]
public class ControlsPanel : MonoBehaviour {
	public GameObject backButton;

	void Start () {
		ObjectManager.Set_Active (backButton, false);
		GameManager.Instance.controller.SetSelectButtonMethod (null, string.Empty);
		GameManager.Instance.controller.SetBackButtonMethod (this, "Back");
	}

	void Update () {
		if (ControlsManager.Instance.GetB_Select ()) {
			Back ();
		}
	}

	void Back() {
		GameManager.Instance.controller.TransitionToMainMenu ();
	}
}
