/*
 * Each frame, unless the level controller reports a player hit, the crosshair is clamped into the
 * arwing camera's viewport, and its XY distance to the arwing is measured. Player 1's left stick
 * then feeds a smoothed aim direction, a roll angle and the rigidbody velocity. A GUI transform,
 * if assigned, follows the child crosshair's screen position.
 */
using UnityEngine;

public class PlayerCrosshair : MonoBehaviour 
{	
 
	public Vector3	RootCrosshairPos { get { return rootCrosshair.position;}}
	public Vector3	ChildCrosshairPos { get { return childCrosshair.position;}}
	public Vector3	WorldToView { get { return worldtoview;}}
	public Vector3  RotationDirection { get { return rotationDirection;}}
	public Vector3  RollDirection { get { return rollDirection;}}
	public float	DistanceFromStart { get { return distance;}}

	public arwingScript	arwing;
	public Transform 	rootCrosshair;
	public Transform 	childCrosshair;
	public Rigidbody 	rigidBody;
	public Transform	guiCrosshair;
	
	private Vector3 	worldtoscreen = Vector3.zero;
	private Vector3 	worldtoview = Vector3.zero;
	private Vector3		rotationDirection = Vector3.zero;
	private Vector3		rollDirection = Vector3.zero;
	
	private float 		LS_X = 0;
	private float 		LS_Y = 0;
	private float 		moveX = 0;
	private float 		moveY = 0;
	
	private float		LS_X_smooth = 0;
	private float		LS_Y_smooth = 0;
	
	private float 		moveX_mod = 68;
	private float 		moveY_mod = 68;
	private float 		distance;
	
	private float		smoothRate = 0.09f;
	private float		roll;
	
	void Start () 
	{
		rotationDirection = new Vector3(LS_X_smooth,LS_Y_smooth,1);
	}
	
	void Update () 
	{
		if(GameManager.Instance.levelController != null && GameManager.Instance.levelController.playerHit)
			return;
		
		// Crosshair based on Arwing's position on Camera's View.
		worldtoview = arwing.cam.WorldToViewportPoint(this.transform.position);
		worldtoscreen = arwing.cam.WorldToScreenPoint(childCrosshair.position);
		
		// This is to get the distance of the crosshair to the Arwing...
		Vector3 temp = new Vector3(arwing.transform.position.x,arwing.transform.position.y,this.transform.position.z);
		// temp copies the crosshair's own z, so only the XY offset counts: an offset of (3,4)
		// gives a distance of 5.
		distance = (this.transform.position - temp).magnitude;
		
		
		// Clamping viewport x and y to 0..1 and converting back pins the crosshair to the camera's
		// edges; z keeps the original depth.
		worldtoview.x = Mathf.Clamp01(worldtoview.x);
		worldtoview.y = Mathf.Clamp01(worldtoview.y);
		
		this.transform.position = arwing.cam.ViewportToWorldPoint(worldtoview);
		
		// We're getting our controller input
		LS_X = ControlsManager.Instance.player1.LS_X();
		LS_Y = ControlsManager.Instance.player1.LS_Y();

		// Smoothing out the Left stick input...
		GetSmoothXAxis(LS_X);
		GetSmoothYAxis(LS_Y);

		// Direction for the Targeting Reticle Child to point to.
		// Created by the L-Stick's joystick...
		rotationDirection = new Vector3(LS_X_smooth * 0.25f,LS_Y_smooth * 0.6f,1);
		// This tilts the Arwing 
		roll = Mathf.Clamp(Mathf.Rad2Deg * (LS_X * 13 * -1),-12,12);
		// The stick value is treated as radians, scaled by -13 and clamped to ±12 degrees. LS_X
		// 0.01 gives about -7.4, and anything past about 0.016 saturates.
		rollDirection = new Vector3(0,0,roll);
		
		CheckMovement();
		
		if(guiCrosshair != null)
			guiCrosshair.position = worldtoscreen;
	}
	
	// Moves Rigidbody of the Crosshair
	private void CheckMovement()
	{
		// A 0.2 dead zone applies per axis. Outside it, velocity is the raw stick times 68, so
		// full tilt moves 68 units per second.
		if(LS_Y > 0.2f || LS_Y < -0.2f || !(LS_X < 0.2f && LS_X > -0.2f))
		{
			moveX = LS_X * moveX_mod;
			moveY = LS_Y * moveY_mod;
			
			rigidBody.velocity = new Vector3(moveX, moveY, 0);
		}
		else
			rigidBody.velocity = Vector3.zero;
	}
	
	// For X-Axis Input
	private void GetSmoothXAxis(float input)
	{
		float max = 1f;
		float min = -1f;		
		
		// The value ramps 0.09 per frame toward the stick's sign, and a reversal first snaps it to
		// 0. From 0 it reaches about 0.99 after 11 frames and 1.08 on the 12th, then is clamped to
		// 1 on the next frame. A centred stick decays by 0.09 until within 0.01, then zeroes.
		if(input >= 0.01f)
		{
			if(LS_X_smooth < max)
			{
				if(LS_X_smooth < 0)
					LS_X_smooth = 0;
				
				LS_X_smooth += smoothRate;
			}
			else if(LS_X_smooth > max)
				LS_X_smooth = max;
		}
		else if(input <= -0.01f)
		{
			if(LS_X_smooth > min)
			{
				if(LS_X_smooth > 0)
					LS_X_smooth = 0;
				
				LS_X_smooth -= smoothRate;
			}
			else if(LS_X_smooth < min)
				LS_X_smooth = min;
		}
		else
		{
			if(LS_X_smooth > 0.01f)
				LS_X_smooth -= smoothRate;
			else if (LS_X_smooth < -0.01f)
				LS_X_smooth += smoothRate;
			else 
				LS_X_smooth = 0;
		}
	}
	
	// For Y_Axis Input...
	private void GetSmoothYAxis(float input)
	{
		float max = 1f;
		float min = -1f;		
		
		// Same ramp, snap, clamp and decay as the X axis.
		if(input >= 0.01f)
		{
			if(LS_Y_smooth < max)
			{
				if(LS_Y_smooth < 0)
					LS_Y_smooth = 0;
				
				LS_Y_smooth += smoothRate;
			}
			else if(LS_Y_smooth > max)
				LS_Y_smooth = max;
		}
		else if(input <= -0.01f)
		{
			if(LS_Y_smooth > min)
			{
				if(LS_Y_smooth > 0)
					LS_Y_smooth = 0;
				
				LS_Y_smooth -= smoothRate;
			}
			else if(LS_Y_smooth < min)
				LS_Y_smooth = min;
		}
		else
		{
			if(LS_Y_smooth > 0.01f)
				LS_Y_smooth -= smoothRate;
			else if (LS_Y_smooth < -0.01f)
				LS_Y_smooth += smoothRate;
			else 
				LS_Y_smooth = 0;
		}
	}
	
}
