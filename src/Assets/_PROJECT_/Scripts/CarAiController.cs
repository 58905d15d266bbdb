/*
 * AI car that, once ready, pushes with a fixed thrust toward its goal point each physics step,
 * then updates its wheels and shadow.
 */
using UnityEngine;

public class CarAiController : AbstractCarController {

	public float thrust = 20;

	// Use this for initialization 	
	void Start () {
		base.Start ();
	}

	void FixedUpdate () {
		base.FixedUpdate ();

		if (isReady) {
			Vector2 force = isPaused ? Vector2.zero : thrust * goalVector.normalized;
			rigidbody2D.AddForce (force);		
		}

		updateWheels (prevAndCurrVelocityAngle, crossProductVector);		
		updateShadow ();
	}


}
