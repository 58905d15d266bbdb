/*
 * Player car steered by turnLeft and turnRight, which GameController calls. Each physics step it
 * moves the camera onto the car, applies thrust along a heading angle, changes that angle while a
 * turn is held, and updates the wheels and shadow.
 */
using UnityEngine;

public class CarPlayerController : AbstractCarController {

	private const float ROTATIONAL_SPEED = 3.0f;	// rotational speed of the main car 

	public float thrust = 100;	

	public bool isTurningLeft;
	public bool isTurningRight;

	private Vector2 directionVector;
	private float angle;

	private GUIText tempText;

	// Use this for initialization
	void Start () {
		base.Start ();
		isTurningLeft = isTurningRight = false;
		directionVector = thrust * Vector2.up;
		angle = 0.0f;
		GameObject tempTextObj = GameObject.Find ("GUI Text");
		tempText = tempTextObj.GetComponent<GUIText> ();
	}

	void FixedUpdate () { 
		base.FixedUpdate ();

		Camera.main.transform.localPosition = new Vector3 (rigidbody2D.transform.localPosition.x, rigidbody2D.transform.localPosition.y, -20.0f);

		if (isReady) {
			Vector2 force = isPaused ? Vector2.zero : directionVector;
			rigidbody2D.AddForce (force);	
		}
		if (isTurningRight) {
			// The angle is in radians, counter-clockwise; at 3 rad/s with a 0.02 s step, holding a
			// button turns 0.06 rad per step.
			angle -= ROTATIONAL_SPEED * Time.fixedDeltaTime;
		}

		if (isTurningLeft) {
			angle += ROTATIONAL_SPEED * Time.fixedDeltaTime;
		}
		// At angle 0 the force points straight up with magnitude thrust. The rotation set next
		// overrides the facing set by the base class.
		directionVector = new Vector2 (-thrust * Mathf.Sin (angle), thrust * Mathf.Cos (angle));
		transform.localRotation = Quaternion.Euler (0, 0, angle * Mathf.Rad2Deg);

		// Below 0.1 speed the turn angle is zeroed, so the front wheels are drawn straight.
		if (rigidbody2D.velocity.magnitude  < 0.1f) { 
			prevAndCurrVelocityAngle = 0.0f;
		}

		updateWheels (prevAndCurrVelocityAngle, crossProductVector);
		updateShadow ();
	}

	public void turnLeft(bool isTurningLeftLocal) {
		isTurningLeft = isTurningLeftLocal;
	}

	public void turnRight(bool isTurningRightLocal) {
		isTurningRight = isTurningRightLocal;
	}
}
