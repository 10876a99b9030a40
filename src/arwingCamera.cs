/*
 * Drives a rigidbody forward along world z at forwardSpeed on every physics step and runs a
 * slow-down meter. While player 1's X control reads true and the meter is above zero, speed falls
 * by smoothRate per frame toward min and the meter drains by timeUse. Otherwise speed climbs back
 * to max and, once exactly at max, the meter refills by timeCharge. If no player object is
 * assigned, it spawns one from the Player prefab as a child and links it to the camera, crosshair,
 * level controller and bullet script.
 */
using UnityEngine;
using UnityEngine.UI;

public class arwingCamera : MonoBehaviour
{
	public Camera cam;
    public Rigidbody rigidBody;
    public float forwardSpeed = 100.0f;
    public GameObject player;

    private bool canUpdate = true;

    public float timeLimit = 6;
    private float timeBar;
    public float timeCharge = 0.003f;
    public float timeUse = 0.03f;
    public Slider slowDown;

    public float smoothRate = 8;
    /// <summary>
    /// Start overwrites max with the Inspector value of forwardSpeed.
    /// </summary>
    private float max = 100;
    public float min = 50;

    private Vector3 shipPosition = Vector3.zero;

    public bool CanUpdate
    {
        get { return canUpdate; }
        set { canUpdate = value; }
    }
	void Start ()
    {
        if (GameManager.Instance.levelController != null)
            GameManager.Instance.levelController.SetStartingPosition(transform.localPosition);

        if (player != null)
            shipPosition = player.transform.localPosition;

        SpawnPlayer();

        max = forwardSpeed;
        timeBar = timeLimit;
	}

    /// <summary>
    /// Rates are per frame: with defaults 100, 50 and 8 the speed goes 100, 92, …, 52, 44 and is
    /// set to 50 the next frame. A full meter of 6 lasts 200 held frames at 0.03 and takes 2000
    /// frames to refill at 0.003.
    /// </summary>
    void SlowDown()
    {
        if (ControlsManager.Instance.player1.GetX(true) && timeBar > 0)
        {
            if (timeBar > 0)
            {
                if (forwardSpeed > min)
                {
                    forwardSpeed -= smoothRate;
                }
                else if (forwardSpeed < min)
                {
                    forwardSpeed = min;
                }
                timeBar -= timeUse;
            }
            else if (timeBar <= 0)
            {
            }
        }
        else
        {
            if (forwardSpeed < max)
            {
                forwardSpeed += smoothRate;
            }
            else if (forwardSpeed > max)
            {
                forwardSpeed = max;
            }
            else if (forwardSpeed == max)
            {
                if (timeBar < timeLimit)
                {
                    timeBar += timeCharge;
                }
                else if (timeBar > timeLimit)
                {
                    timeBar = timeLimit;
                }
                else if (timeBar == timeLimit)
                {
                }
            }
        }

        if (slowDown != null)
        {
            slowDown.value = timeBar;
        }
    }

    void SpawnPlayer()
    {
        if (player == null)
        {
            Object obj = ObjectManager.LoadResource("Prefabs/", "Player");
            if (obj != null)
            {
                player = Instantiate(obj) as GameObject;
                player.transform.parent = this.transform;
                player.transform.localPosition = shipPosition;

                timeBar = timeLimit;
                // This value goes to the slider held before levelController's guiSlider replaces
                // it; SlowDown writes to the new one from the next frame.
                if (slowDown != null)
                    slowDown.value = timeBar;

                if (GameManager.Instance.levelController != null)
                    slowDown = GameManager.Instance.levelController.guiSlider;

                arwingScript sc = player.GetComponentInChildren<arwingScript>();
                if (sc != null && cam != null)
                {
                    sc.cam = cam;

                    if (GameManager.Instance.levelController != null)
                    {
                        GameManager.Instance.levelController.shipObject = sc.gameObject;

                        sc.crosshair.guiCrosshair = GameManager.Instance.levelController.guiCrosshair;
                    }
                    var bullet = sc.gameObject.GetComponent<bulletScript>();
                    if (bullet != null)
                    {
                        bullet.arwing = this;
                    }
                }
            }
        }
    }

    /// <summary>
    /// SpawnPlayer acts only while player is null, and a destroyed Unity object compares equal to
    /// null, so this re-creates the ship after it has been destroyed.
    /// </summary>
    public void RespawnPlayer()
    {
        SpawnPlayer();
    }

	void Update ()
    {
        if (CanUpdate)
        {
            SlowDown();
        }
	}
	
	void FixedUpdate ()
    {
        if (!CanUpdate)
        {
            rigidBody.velocity = Vector3.zero;
            return;
        }

        if (rigidBody != null && CanUpdate)
        {
            rigidBody.velocity = new Vector3(0, 0, forwardSpeed);
        }
	}
}
