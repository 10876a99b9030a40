/*
 * Turret that fires the bullet rigidbody at the level's ship object while it is within 1500 units.
 * It fires at most once per wait_time seconds, at speed 200, along the line from blast_point to
 * the ship.
 */
using UnityEngine;

public class TurretControl : MonoBehaviour {
	public Rigidbody bullet;
	public GameObject player;
	public GameObject blast_point;
	
	float distance;
	Vector3 heading;
	Vector3 direction;

	float curr_time;
	public float wait_time = .75f;
	float velocity = 200;
	float max_dist = 1500f;

	void Start() {
		if (GameManager.Instance.levelController != null) {
			player = GameManager.Instance.levelController.shipObject;
		}
		// Backdating curr_time lets the first shot fire at once.
		curr_time = Time.time - wait_time;
	}
	void Update () {
		if (player == null && GameManager.Instance.levelController != null) {
			player = GameManager.Instance.levelController.shipObject;
		}
		if (player != null) {
			heading = player.transform.position - blast_point.transform.position;
			distance = heading.magnitude;
			if (distance < max_dist) {
				if (curr_time + wait_time <= Time.time) {
					// Dividing by the magnitude already computed normalises heading. For example,
					// heading (300,0,400) has distance 500 and gives direction (0.6,0,0.8).
					direction = heading / distance;
					Rigidbody blast = Instantiate (bullet, blast_point.transform.position, bullet.rotation) as Rigidbody;
					if (GameManager.Instance.levelController != null) {
						blast.transform.parent = GameManager.Instance.levelController.transform;
					}
					blast.velocity = direction * velocity;
					curr_time = Time.time;
				}
			}
		}
	}
}
