/*
 * Sits on hazards. When an object tagged PlayerShip touches it, by collision or trigger, it spawns
 * an explosion at the ship and destroys the player. It then asks LevelController to respawn, or to
 * show the ending when respawn is off. The controller's playerHit flag lets only the first hit
 * count until the respawn clears it.
 */
using UnityEngine;

public class PlayerExplode : MonoBehaviour {

	private LevelController levelController;
	public bool respawn = true;

	void Start () {
		// Without a controller the explosion still spawns, but the player is neither destroyed nor
		// respawned.
		if (GameManager.Instance.levelController != null) {
			levelController = GameManager.Instance.levelController;
		}
	}
	
	void OnCollisionEnter(Collision hit) {
		if (hit.collider.tag == "PlayerShip") {
			if (levelController != null && levelController.playerHit) {
				Debug.Log ("Already registered a hit!");
				return;
			}
			if (hit.gameObject != null) {
				Debug.Log ("Player hit " + gameObject.name);
				Explode (hit.gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider hit) {
		if (hit.tag == "PlayerShip") {
			if (levelController != null && levelController.playerHit) {
				Debug.Log ("Already registered a hit!");
				return;
			}
			if (hit.gameObject != null) {
				Debug.Log ("Player hit " + gameObject.name);
				Explode (hit.gameObject);
			}
		}
	}

	void Explode(GameObject hit) {
		// Finds arwingScript under the hit object. The explosion is placed at that object's parent
		// and parented two levels up.
		GameObject ship = hit.GetComponentInChildren<arwingScript>().gameObject;

		if (levelController != null) {
			levelController.arwingCam.CanUpdate = false;
			levelController.playerHit = true;
		}
		if (ship != null) {
			GameObject explosion = Instantiate(ObjectManager.LoadResource("Prefabs/Explosions/", "Simple")) as GameObject;
			explosion.transform.parent = ship.transform.parent.parent;
			explosion.transform.position = ship.transform.parent.position;
		}
		if (levelController != null) {
			Destroy (levelController.arwingCam.player);
			levelController.arwingCam.player = null;
			// Restart Level
			if (respawn) {
				levelController.StartRespawn();
			}
			else {
				levelController.ShowText ();
			}
		}
	}
}
