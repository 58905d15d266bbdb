/*
 * Runs the race scene. It finds the player car, four AI cars, the track pieces and the traffic
 * light. Each physics step it drives the opening fade-in, starts the light when the fade ends,
 * releases the cars once the light is ready, and updates the player's rank and lap sprites.
 * Steering input arrives from ButtonHandler through OnButtonDown and OnButtonUp, and pause,
 * continue and main-menu clicks freeze the cars or fade out to the menu scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour {

	private const int PAUSE_BTTN_BORDER = 10;
	/// <summary>
	/// The player car is tagged carAI1 and the AI cars carAI2 to carAI5.
	/// </summary>
	private const int NUMBER_OF_CARS = 5;

	public int currentScene;
	public Button pauseButton, continueButton, mainMenuButton;
	/// <summary>
	/// Road-piece count per scene, indexed by currentScene; only scene 0 is listed.
	/// </summary>
	private int[] NUMBER_OF_ROAD_INDICES = {26};
	/// <summary>
	/// Digit sprites indexed by value; rank and lap are shown only when exactly ten are assigned.
	/// </summary>
	public Sprite[] numberSprite;

	private CarPlayerController carPlayerController;
	private CarAiController[] carAiController;
	private LightController lightController;
	private ButtonHandler buttonHandler;
	private GameObject[] trackObj;
	private GameObject textObj;
	private bool areAllCarsReady;
	private FadingController fadingController;	

	// GUI Texts
	private GameObject lapObj;
	private GameObject rankObj;
	private GameObject lapNumberObj;
	private GameObject rankNumberObj;

	private bool pauseBttnPressed;
	private bool mainMenuBttnPressed;

	// Pause Window
	private GameObject pauseWindow;


	private void initPauseButton() {
		RectTransform rectTrans = pauseButton.GetComponent<RectTransform> ();
		Rect rect = rectTrans.rect;
		// Puts the pause button in the top-left corner, PAUSE_BTTN_BORDER from the left and top
		// edges.
		float x = PAUSE_BTTN_BORDER + rect.width / 2;
		float y = Screen.height - PAUSE_BTTN_BORDER - rect.height / 2;
		pauseButton.transform.position = new Vector2 (x, y);
	}

	private void initPauseWindow() {
		pauseWindow = GameObject.Find ("Pause Window");
		pauseWindow.transform.position = new Vector2 (Screen.width / 2f, Screen.height / 2f);
		pauseWindow.SetActive (false);
	}

	/// <summary>
	/// Places the rank label near the screen centre and the lap label 30 units below it. Each
	/// number goes just right of its label, half the label width plus half the number width away.
	/// Shifting the lap label left by half the width difference lines up the left edges of both
	/// labels.
	/// </summary>
	private void setupGuiComponentsPositions() {
		lapObj = GameObject.Find ("lab");
		lapNumberObj = GameObject.Find ("lab number");
		rankObj = GameObject.Find ("rank");
		rankNumberObj = GameObject.Find ("rank number");

		float lapScale, lapTextObjWidth, rankTextObjWidth;
		lapScale = lapObj.GetComponent<RectTransform> ().localScale.x;
		lapTextObjWidth = lapScale * lapObj.GetComponent<RectTransform> ().rect.width;
		rankTextObjWidth = lapScale * rankObj.GetComponent<RectTransform> ().rect.width;	
		float lapNumberBorder = (rankTextObjWidth  - lapTextObjWidth) / 2;

		float lapNumberScale, lapNumberObjWidth;
		lapNumberScale = lapNumberObj.GetComponent<RectTransform> ().localScale.x;
		lapNumberObjWidth = lapNumberScale * lapNumberObj.GetComponent<RectTransform> ().rect.width;

		rankObj.transform.localPosition = new Vector2 (Screen.width / 2f - 100, Screen.height / 2f - 20);
		rankNumberObj.transform.localPosition = new Vector2 (rankObj.transform.localPosition.x + (rankTextObjWidth + lapNumberObjWidth) / 2, rankObj.transform.localPosition.y - 1);

		// initial position for lap information
		lapObj.transform.localPosition = new Vector2(rankObj.transform.localPosition.x - lapNumberBorder, rankObj.transform.localPosition.y - 30);
		lapNumberObj.transform.localPosition = new Vector2 (lapObj.transform.localPosition.x + (lapTextObjWidth + lapNumberObjWidth) / 2, lapObj.transform.localPosition.y - 1);
	}

	void Awake() {
		currentScene = 0;
	}

	// Use this for initialization
	void Start () {
		initPauseButton ();
		initPauseWindow ();
		setupGuiComponentsPositions ();
		
		fadingController = FadingController.getInstance ();
		// Starts fully black at sorting order 7, so fade() in FixedUpdate clears the screen before
		// the light sequence begins.
		fadingController.init (1.0f, 7);

		// The ButtonHandler is expected on the object named "Left Button".
		GameObject buttonHandlerObj = GameObject.Find ("Left Button");
		buttonHandler = (ButtonHandler)(buttonHandlerObj.GetComponent (typeof(ButtonHandler)));
		
		textObj = GameObject.Find ("GUI Text");
		areAllCarsReady = false;
		GameObject carPlayerControllerObj = GameObject.FindGameObjectWithTag ("carAI1");		
		carPlayerController = (CarPlayerController)(carPlayerControllerObj.GetComponent(typeof(CarPlayerController)));

		carAiController = new CarAiController[NUMBER_OF_CARS - 1];	// - 1 because the player's car is controlled by players
		// The car tagged carAI2 goes into slot 0, and so on up to carAI5 in slot 3.
		for (int i = 2; i <= NUMBER_OF_CARS; i++) {
			GameObject carAiControllerObj = GameObject.FindGameObjectWithTag ("carAI" + i);
			carAiController[i-2] = (CarAiController)(carAiControllerObj.GetComponent(typeof(CarAiController))); 
		}

		int numberOfRoadIndices = getTotalNumberOfRoadIndices();

		trackObj = new GameObject[numberOfRoadIndices];
		// Pieces are tagged track0 upward; the ranking uses their positions as checkpoints.
		for (int i = 0; i < numberOfRoadIndices; i++) {
			trackObj [i] = GameObject.FindGameObjectWithTag ("track" + i);
		}

		GameObject lightObj = GameObject.Find ("traffic light");
		lightController = (LightController)lightObj.GetComponent (typeof(LightController));

		pauseBttnPressed = mainMenuBttnPressed = false;

		pauseButton.onClick.AddListener (OnPauseBttnClick);
		continueButton.onClick.AddListener (OnContinueBttnClicked);
		mainMenuButton.onClick.AddListener (OnMainMenuBttnClicked);
	}

	/// <summary>
	/// Order matters: the fade-in runs only until the light starts. Re-initialising the fader with
	/// alpha 0 turns later fade() calls into a fade to black, which the main-menu branch relies on.
	/// </summary>
	void FixedUpdate() {
		if (!lightController.isStarted) {
			fadingController.fade ();
			if (fadingController.isFinished ()) {
				lightController.isStarted = true;

				fadingController.init (0, 7);
			}
		}

		if (mainMenuBttnPressed) {
			fadingController.fade ();	
			if (fadingController.isFinished ()) {
				Application.LoadLevel ("main menu scene");
			}
		}

		// Releases the cars once; areAllCarsReady also gates steering and pausing.
		if (lightController.isReady && !areAllCarsReady) {
			carPlayerController.isReady = true;
			for (int i = 0; i < NUMBER_OF_CARS - 1; i++) {
				carAiController [i].isReady = true;
			}
			areAllCarsReady = true;
		}


		// Rank starts at 1 and grows for each AI car further along. A tie in pieces passed is
		// broken by distance to the piece after the player's, wrapping from the last piece to 0;
		// for example, if both cars are on piece 7 of lap 0, their distances to piece 8 are
		// compared.
		int rank = 1;
		int carPlayerControllerNumber = carPlayerController.getNumberOfBlocksRan ();
		for (int i = 0; i < NUMBER_OF_CARS - 1; i++) {
			int carAiControllerNumber = carAiController [i].getNumberOfBlocksRan ();
			if (carAiControllerNumber > carPlayerControllerNumber) {
				rank++;
			} else if (carAiControllerNumber ==  carPlayerControllerNumber) {
				int currentRoadIndex = carPlayerController.getCurrentRoadIndex ();
				int destinationIndex = -1;
				if (currentRoadIndex < getTotalNumberOfRoadIndices () - 1) {
					destinationIndex = currentRoadIndex + 1;
				} else {
					destinationIndex = 0;
				}
				Vector2 destinationPt = trackObj [destinationIndex].transform.localPosition;
				float distFromPlayerCar = Vector2.Distance (destinationPt, carPlayerController.transform.position);
				float distFromAiCar = Vector2.Distance (destinationPt, carAiController[i].transform.position);
				if (distFromAiCar < distFromPlayerCar) {
					rank++;
				}
			}			
		}
			
		// Rank 1 to 5 and the lap count index the digit sprites directly.
		if (numberSprite != null && numberSprite.Length == 10) {
			rankNumberObj.GetComponent<Image>().sprite = numberSprite [rank];
			lapNumberObj.GetComponent<Image>().sprite = numberSprite[carPlayerController.getCurrentLap()];
		}
	}

	/// <summary>
	/// currentScene must index NUMBER_OF_ROAD_INDICES; Awake sets it to 0.
	/// </summary>
	public int getTotalNumberOfRoadIndices() {
		return NUMBER_OF_ROAD_INDICES [currentScene];
	}

	/// <summary>
	/// Starts a turn based on the tag of the selected object: lBtn turns left and rBtn turns right.
	/// Input is ignored before the cars are released and while paused.
	/// </summary>
	public void OnButtonDown(PointerEventData eventData) {
		if (areAllCarsReady && !pauseBttnPressed) {		// check whether cars are ready and pause button is not pressed
			if (eventData.selectedObject.tag.Equals ("lBtn")) {
				carPlayerController.turnLeft (true);
			}

			if (eventData.selectedObject.tag.Equals ("rBtn")) {
				carPlayerController.turnRight (true);
			}
		}
	}

	/// <summary>
	/// Clears the matching turn flag under the same conditions as OnButtonDown.
	/// </summary>
	public void OnButtonUp(PointerEventData eventData) {
		if (areAllCarsReady && !pauseBttnPressed) {	// check whether cars are ready and pause button is not pressed
			if (eventData.selectedObject.tag.Equals ("lBtn")) {
				carPlayerController.turnLeft (false);
			}
			if (eventData.selectedObject.tag.Equals ("rBtn")) {
				carPlayerController.turnRight (false);
			}
		}
	}

	private void setCarPaused(bool isPaused) {
		carPlayerController.pause (isPaused);
		for (int i = 0; i < NUMBER_OF_CARS - 1; i++) {
			carAiController [i].pause (isPaused);
		}
	}

	/// <summary>
	/// Pauses only after the cars are released and when not already paused, so the saved velocities
	/// are never overwritten by zero.
	/// </summary>
	private void OnPauseBttnClick() {
		if (areAllCarsReady && !pauseBttnPressed) {
			pauseWindow.SetActive (true);
			pauseBttnPressed = true;

			setCarPaused(pauseBttnPressed);
		}
	}

	private void OnContinueBttnClicked() {
		pauseWindow.SetActive (false);
		pauseBttnPressed = false;
		setCarPaused (pauseBttnPressed);
	}

	/// <summary>
	/// Hides the HUD and all buttons and sets the flag that makes FixedUpdate fade to black and
	/// then load the main menu scene.
	/// </summary>
	private void OnMainMenuBttnClicked() {
		mainMenuBttnPressed = true;
		pauseWindow.SetActive (false);

		lapObj.SetActive (false);
		lapNumberObj.SetActive (false);
		rankObj.SetActive (false);
		rankNumberObj.SetActive (false);
		buttonHandler.makeButtonsDisappear ();
		pauseButton.transform.position = new Vector2 (-Screen.width, -Screen.height);
	}
}
