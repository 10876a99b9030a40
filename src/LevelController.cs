/*
 * Runs a level: it registers with GameManager, plays the level music and handles the two outcomes
 * of a player hit. A respawn waits 1.5 s, puts the camera back at the stored start, rebuilds the
 * level prefab and revives the player. The ending shows a message and loads the menu after 5 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {

	public GameObject level;
	public arwingCamera arwingCam;
	public GameObject shipObject;
	Vector3 startingPosition = Vector3.zero;

	public Slider guiSlider;
	public Transform guiCrosshair;

	public bool playerHit;
	public Text endMessage;

	/// <summary>
	/// Registering in Awake lets hazards and turrets find this controller from their own Start.
	/// </summary>
	void Awake() {
		GameManager.Instance.levelController = this;
	}
	
	void Start () {
		SoundManager.Instance.Play("SpaceAdventure", true);
	}

	public void SetStartingPosition(Vector3 pos) {
		startingPosition = pos;
	}

	public void StartRespawn() {
		StartCoroutine(Respawn ());
	}

	IEnumerator Respawn() {
		yield return new WaitForSeconds(1.5f);
		arwingCam.transform.localPosition = startingPosition;
		ReloadLevel ();
		arwingCam.RespawnPlayer ();
		arwingCam.CanUpdate = true;
		// Cleared only after the rebuild, so PlayerExplode ignores hits during the 1.5 s wait.
		playerHit = false;
	}

	public void ShowText() {
		endMessage.text = "It Has Come To This.";
		StartCoroutine (TheEnd ());
	}

	IEnumerator TheEnd() {
		yield return new WaitForSeconds(5);
		GameManager.Instance.skipMenuIntro = true;
		GameManager.Instance.LoadAndDelete (GMBase.MENU, GameManager.STAR_FOX);
	}

	void ReloadLevel() {
		Destroy (level);
		level = Instantiate (ObjectManager.LoadResource ("Prefabs/", "Level")) as GameObject;
		level.transform.parent = transform;
	}
}
