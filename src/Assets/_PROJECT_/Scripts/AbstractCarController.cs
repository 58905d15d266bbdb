/*
 * Shared physics and race-progress logic for every car. Subclasses call Start and FixedUpdate from
 * their own versions, then pass the prevAndCurrVelocityAngle and crossProductVector computed here
 * to updateWheels and call updateShadow. Trigger callbacks track which road piece the car is on,
 * count laps, switch drag between track and grass, and pick a random goal point for the steering
 * direction. GameController sets isReady, reads progress through getNumberOfBlocksRan,
 * getCurrentRoadIndex and getCurrentLap, and freezes cars with pause.
 */
using UnityEngine;

public class AbstractCarController : MonoBehaviour
{
	/// <summary>
	/// Half-width of the square around a goal object inside which the random goal point is picked.
	/// </summary>
	protected const float GOAL_RANGE = 2.0f;
	protected const float DRAG_TRACK = 3.0f;
	/// <summary>
	/// Linear drag used while inside the grass collider; OnTriggerExit2D puts DRAG_TRACK back.
	/// </summary>
	protected const float DRAG_GRASS = 6.0f;
	/// <summary>
	/// Multiplies the per-step velocity turn into the front-wheel angle, which is then clamped to
	/// STEER_ANGLE_LIMIT degrees.
	/// </summary>
	private const int STEER_CONSTANT = 10;
	private const float STEER_ANGLE_LIMIT = 37.0f;
	private const float SHADOW_DISTANCE = 0.2f;

	/// <summary>
	/// Set true by GameController once the traffic light finishes; subclasses apply thrust only
	/// while it is true.
	/// </summary>
	public bool isReady;
	/// <summary>
	/// Offset from the car to its goal point, taken at the moment the goal was picked; it is not
	/// refreshed as the car moves.
	/// </summary>
	protected Vector2 goalVector;
	/// <summary>
	/// Unsigned angle in radians between the previous and current step's velocity; the sign of
	/// crossProductVector.z gives the turn direction.
	/// </summary>
	protected float prevAndCurrVelocityAngle;
	protected Vector3 crossProductVector;
	protected int currentLap;
	protected int currentRoadIndex;
	protected int previousRoadIndex;
	protected Rigidbody2D rigidbody2D;
	protected bool isPaused;
	/// <summary>
	/// Velocity saved by pause(true) and restored by pause(false).
	/// </summary>
	protected Vector2 currentVelocity;
	private bool isMainCar;
	/// <summary>
	/// Starts as Vector2.up, so the first turn angle is measured against a car facing up.
	/// </summary>
	private Vector2 previousVelocity;
	private Transform shadowTransform;
	private float accumulatedTime;
	private WheelAnimator frontRightWheelAnimator;
	private WheelAnimator frontLeftWheelAnimator;
	private WheelAnimator rearRightWheelAnimator;
	private WheelAnimator rearLeftWheelAnimator;
	private Transform frontRightWheelTransform;
	private Transform frontLeftWheelTransform;
	private GameController gameController;
	private Vector2 previousDirection;
	private Transform[] wheelTransforms = new Transform[4];

	// Use this for initialization
	protected void Start () {
		isReady = false;
		accumulatedTime = 0.0f;
		currentLap = currentRoadIndex = previousRoadIndex = 0;

		rigidbody2D = GetComponent<Rigidbody2D> ();	

		// The scene must contain an object named "Game Controller" carrying a GameController
		// component.
		GameObject gameControllerObj = GameObject.Find ("Game Controller");
		gameController = (GameController)(gameControllerObj.GetComponent (typeof(GameController)));

		previousVelocity = Vector2.up;
		isMainCar = gameObject.tag.Equals ("carAI1");

		// Wheel children are looked up by name; updateWheels drives the four animators together.
		wheelTransforms [0] = transform.FindChild ("front_wheel_right");
		frontRightWheelAnimator = (WheelAnimator)(wheelTransforms [0]).gameObject.GetComponent(typeof(WheelAnimator));

		wheelTransforms [1] = transform.FindChild ("front_wheel_left");
		frontLeftWheelAnimator = (WheelAnimator)(wheelTransforms [1]).gameObject.GetComponent(typeof(WheelAnimator));

		wheelTransforms [2] = transform.FindChild ("rear_wheel_right");
		rearRightWheelAnimator = (WheelAnimator)(wheelTransforms [2]).gameObject.GetComponent(typeof(WheelAnimator));

		wheelTransforms [3] = transform.FindChild ("rear_wheel_left");
		rearLeftWheelAnimator = (WheelAnimator)(wheelTransforms [3]).gameObject.GetComponent(typeof(WheelAnimator));

		frontRightWheelTransform = transform.FindChild ("front_wheel_right");
		frontLeftWheelTransform = transform.FindChild ("front_wheel_left");
		// The shadow is optional; updateShadow skips it when this lookup returns null.
		shadowTransform = transform.FindChild ("car shadow");
	}

	// Update is called once per frame
	void Update ()
	{	
	}

	/// <summary>
	/// Points the car along its velocity, or keeps the last direction while paused because velocity
	/// is zeroed then, and records the turn since the previous step.
	/// </summary>
	protected void FixedUpdate ()
	{
		transform.up = isPaused ? previousDirection : rigidbody2D.velocity.normalized;
		previousDirection = transform.up;

		// Skipped at zero speed, which would divide by zero; the previous angle and cross product
		// are kept then.
		if (rigidbody2D.velocity.magnitude > 0) {
			float x = rigidbody2D.velocity.x;
			float y = rigidbody2D.velocity.y;
			float x0 = previousVelocity.x;
			float y0 = previousVelocity.y;

			// Angle from the dot product over the product of lengths; rounding can push the ratio
			// past 1 and give NaN, which updateWheels turns into 0. Only the z part of the 2D
			// cross product is non-zero, and it is positive for a clockwise turn, such as from up
			// (0,1) to right (1,0): 1*1 - 0*0 = 1.
			prevAndCurrVelocityAngle = Mathf.Acos ((x * x0 + y * y0) / (Mathf.Sqrt (x * x + y * y) * Mathf.Sqrt (x0 * x0 + y0 * y0)));
			crossProductVector = new Vector3 (0, 0, x * y0 - x0 * y);
		}
		previousVelocity = rigidbody2D.velocity;

	}

	/// <summary>
	/// Keeps the shadow SHADOW_DISTANCE down and to the left of the car each physics step.
	/// </summary>
	protected void updateShadow ()
	{
		if (shadowTransform != null) {
			shadowTransform.position = new Vector3 (transform.localPosition.x - SHADOW_DISTANCE, transform.localPosition.y - SHADOW_DISTANCE, 0);
		}
	}

	/// <summary>
	/// Called each physics step by subclasses: advances the wheel sprites at a rate tied to speed
	/// and turns the front wheels toward the latest velocity change. Nothing changes while paused.
	/// </summary>
	protected void updateWheels (float prevAndCurrVelocityAngle, Vector3 crossProductVector)
	{
		if (!isPaused) {		// wheel does not need to move if car is paused			
			// Faster cars step the sprites more often: at speed 10 the wait is 0.2 s, at speed 4
			// it is 0.5 s; at speed 0 the float division gives infinity, so the sprites hold
			// still.
			float waitTime = 2.0f / rigidbody2D.velocity.magnitude;
			accumulatedTime += Time.fixedDeltaTime;
			if (accumulatedTime > waitTime) {
				// All four animators get the same speed, which WheelAnimator compares with its own
				// threshold.
				frontRightWheelAnimator.carSpeed = frontLeftWheelAnimator.carSpeed = rearRightWheelAnimator.carSpeed = rearLeftWheelAnimator.carSpeed = rigidbody2D.velocity.magnitude;
			
				frontRightWheelAnimator.updateSprite ();
				frontLeftWheelAnimator.updateSprite ();
				rearRightWheelAnimator.updateSprite ();
				rearLeftWheelAnimator.updateSprite ();
				accumulatedTime = 0.0f;
			}		

			// A positive z means a clockwise turn, which needs a negative z rotation. Example: a 2
			// degree turn gives 10 * 2 = 20 degrees; anything past 37 is clamped, so a 5 degree
			// turn also gives 37.
			int crossProductSign = crossProductVector.z > 0 ? -1 : 1;
			float zDegree = crossProductSign * STEER_CONSTANT * prevAndCurrVelocityAngle * Mathf.Rad2Deg; 
			if (float.IsNaN (zDegree)) {
				zDegree = 0.0f;
			}

			if (zDegree > STEER_ANGLE_LIMIT) {
				zDegree = STEER_ANGLE_LIMIT;
			} else if (zDegree < -STEER_ANGLE_LIMIT) {
				zDegree = -STEER_ANGLE_LIMIT;
			}
			// Only the front wheels steer, both by the same angle about z relative to the car
			// body.
			frontLeftWheelTransform.localRotation = Quaternion.Euler (0, 0, zDegree);
			frontRightWheelTransform.localRotation = Quaternion.Euler (0, 0, zDegree);

		}
	}

	/// <summary>
	/// Entering a piece whose tag starts with "track", or one tagged grass, redirects the goal;
	/// only pieces tagged with the track prefix update road index and lap count. The grass
	/// slow-down is keyed on the object's name, not its tag.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D hitInfo) {		

		string tag = hitInfo.gameObject.tag;
		// Only the first five characters are compared, so tags track0 to track25 all count as
		// track.
		string tagSubstring = tag.Substring (0, 5);

		string objName = hitInfo.gameObject.name;
		bool isTrack = tagSubstring.Equals("track");
		bool isGrass = tag.Equals("grass");

		bool isGrassCollider = objName.Equals ("grass collider");

		// update the goal vector if the car is on the track or grass
		if (isTrack || isGrass) {
			Track obj = (Track)hitInfo.gameObject.GetComponent (typeof(Track));
			int index = obj.goalIndex;

			// A goal index of 0 or less leaves the current goal unchanged; otherwise an object
			// named "goal" plus the index must exist.
			if (index > 0) {
				GameObject goalObj = GameObject.Find ("goal" + index);
				Vector2 vector = goalObj.transform.localPosition;
				// initial position of goal point
				Vector2 goalPoint = new Vector2 (Random.Range (vector.x - GOAL_RANGE, vector.x + GOAL_RANGE), Random.Range (vector.y - GOAL_RANGE, vector.y + GOAL_RANGE));
				goalVector = new Vector2 (goalPoint.x - transform.localPosition.x, goalPoint.y - transform.localPosition.y);	// update goal point according to car's new position	
			}
			
		}

		if (isGrassCollider) {		// when a car is on the grass, slow it down
			rigidbody2D.drag = DRAG_GRASS;
		} 

		if (isTrack) {
			Track track = hitInfo.gameObject.GetComponent<Track> ();
			currentRoadIndex = track.roadIndex;

			// A lap is counted on entering piece 0 straight from one of the last two pieces, so
			// skipping one piece near the line still counts; with 26 pieces that means from 25 or
			// 24. Reaching 0 from any other piece, for example backwards from 1, adds nothing.
			int numberOfRoadIndices = gameController.getTotalNumberOfRoadIndices ();
			if (currentRoadIndex == 0) {
				// if the car has passed the last or second-to-last road index just before road index 0, then increase the number of laps ran 
				if (previousRoadIndex == numberOfRoadIndices - 1 || previousRoadIndex == numberOfRoadIndices - 2) {
					currentLap++;
				}
			}
			previousRoadIndex = currentRoadIndex;
		}
		
	}

	private void OnTriggerExit2D(Collider2D hitInfo) {
		string objName = hitInfo.gameObject.name;
		bool isGrassCollider = objName.Equals ("grass collider");

		// restore the track drag when the car leaves the grass
		if (isGrassCollider) {
			rigidbody2D.drag = DRAG_TRACK;
		} 
	}

	/// <summary>
	/// Total pieces passed, used for ranking: lap 1 on piece 3 of 26 gives 1 * 26 + 3 = 29.
	/// </summary>
	public int getNumberOfBlocksRan() {
		return currentLap * gameController.getTotalNumberOfRoadIndices () + currentRoadIndex;
	}

	public int getCurrentRoadIndex() {
		return currentRoadIndex;
	}

	public int getCurrentLap() {
		return currentLap;
	}

	/// <summary>
	/// Pausing saves the velocity and zeroes it; resuming restores it. While isPaused is set,
	/// subclasses add no force and FixedUpdate keeps the last facing.
	/// </summary>
	public void pause(bool isPaused) {
		this.isPaused = isPaused;
		if (isPaused) {
			currentVelocity = rigidbody2D.velocity;
			rigidbody2D.velocity = Vector2.zero;

		} else {
			rigidbody2D.velocity = currentVelocity;
		}
	}
}
