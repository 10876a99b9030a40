using UnityEngine;
using InControl;

public class bulletScript : MonoBehaviour {

    public arwingCamera arwing;
    public PlayerCrosshair crosshair;
	public Rigidbody bullet;
	public float velocity = 50.0f;

    //The offset is used to shift the bullet a little forward 
    private Vector3 offset = new Vector3(0, 0, 2);

    void Update () {

		if(ControlsManager.Instance.player1.GetA()){
            // The sound plays on every A press, even when no crosshair is set.
            SoundManager.Instance.Play("EnergyRifle_Impact1");

            if (crosshair != null) {
				//Gets the direction from the ship to the crosshair
				Vector3 movement = crosshair.ChildCrosshairPos - gameObject.transform.position;
				float magnitude = movement.magnitude;
				// This makes it a unit direction, so bullet speed comes only from velocity.
				movement /= magnitude;
				
				//make a bullet and store it in a variable
				Rigidbody BulletInstance = Instantiate(bullet, transform.position + offset, bullet.rotation) as Rigidbody;

                if (GameManager.Instance.levelController != null)
                {
                    BulletInstance.transform.parent = GameManager.Instance.levelController.transform;
                }

                // Example: ship velocity (0,0,10) plus direction (0,0,1) times 50 gives (0,0,60).
                BulletInstance.velocity = arwing.rigidBody.velocity + (movement * velocity);

            }
		}
	}
}
