/*
 * Menu scene that blinks the tap-to-start object until the first touch, then fades to black and
 * loads scene1. The fader is initialised with alpha 0, so fade() darkens the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenuController : MonoBehaviour , IPointerDownHandler {

	private const float TAP_TO_START_INTERVAL = 0.5f;

	public Button fullScreenEmptyBttn;

	private GameObject tapToStartObj;
	private float accumulatedTime;
	private bool showTapToStart;
	private bool isTapped;
	private FadingController fadingController;

		// Use this for initialization
	void Start () {
		Debug.Log ("### Start is called");
		showTapToStart = true;
		isTapped = false;
		accumulatedTime = 0;
		tapToStartObj = GameObject.Find ("tap to start");

		fadingController = FadingController.getInstance ();
		fadingController.init (0, 2);

		// Blanks the child Text of the full-screen button when that button is assigned.
		if (fullScreenEmptyBttn != null) {
			fullScreenEmptyBttn.transform.FindChild ("Text").GetComponent<Text> ().text = string.Empty;
		}
	}
	
	void FixedUpdate () {
		// if main menu has been touched once, then no more flashing
		if (!isTapped && tapToStartObj != null) {
			accumulatedTime += Time.fixedDeltaTime;
			// Toggles visibility each time 0.5 of accumulated step time passes, giving one on-off
			// cycle per second of step time.
			if (accumulatedTime > TAP_TO_START_INTERVAL) {
				showTapToStart = !showTapToStart;
				tapToStartObj.SetActive (showTapToStart);
				accumulatedTime = 0.0f;
			}
		} else if (isTapped) {
			fadingController.fade ();
			if (fadingController.isFinished ()) {
				Application.LoadLevel ("scene1");		// to start the game
			}
		}
	}

	public void OnPointerDown (PointerEventData eventData) {
		// Setting isTapped moves FixedUpdate from the blinking branch to the fade branch; the
		// blinking object is destroyed.
		isTapped = true;
		Destroy (tapToStartObj);
		Debug.Log ("### touched!!");
	}
}
