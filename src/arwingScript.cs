using UnityEngine;

public class arwingScript : MonoBehaviour {

    //Refers to the camera that is looking at the arwing
    public Camera cam;

    //Refers to the player's crosshair (the little thing that controls where the arwing goes)
    public PlayerCrosshair crosshair;

    //Used to keep the Arwing at a fixed depth in front of the camera
    private float zPos;

    /// <summary>
    /// Holds viewport x and y, placed 0.13 below the crosshair: a crosshair at (0.5, 0.5) puts the
    /// ship at (0.5, 0.37).
    /// </summary>
    private Vector3 shipWorld = Vector3.zero;

    //Called before the game starts
    //sets starting values for things that will be used later
    void Start()
    {
        // Registers this ship with the level controller, and scenes without one still run.
        if (GameManager.Instance.levelController != null)
        {
            GameManager.Instance.levelController.shipObject = gameObject;
        }
        // zPos is passed as viewport depth, which is the distance in front of the camera.
        zPos = transform.position.z - cam.transform.position.z;
    }

    //Called every frame
    //is used to update the position and rotation of the arwing
    void Update()
    {
        // While the player is hit, the ship neither turns nor moves.
        if(GameManager.Instance.levelController != null && GameManager.Instance.levelController.playerHit)
        {
            return;
        }

        //Makes the arwing point in its direction of travel
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(crosshair.RotationDirection), 400);

        //The position of the Arwing is determined by where the crosshair is in relation to the center of the screen
        shipWorld = new Vector3(crosshair.WorldToView.x, crosshair.WorldToView.y - 0.13f, zPos);

        //turns shipWorld from a position relative to the camera's view to one based on the actual world
        transform.position = cam.ViewportToWorldPoint(shipWorld);

        if (crosshair.DistanceFromStart >= 2.0f)
        {
        }


    }
}
