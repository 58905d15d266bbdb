// The game played as a user plays it: the example's scenes on the stand-in's loop, input as the example gives it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// the engine stand-in's state is static: the tests run one at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	private const int FADE_STEPS = 62;	// alpha moves 0.8 a second: 1.24 s of 0.02 s steps
	/// <summary>
	/// 204 = 50 + 51 + 51 + 52, the steps the traffic light test runs after the fade-in.
	/// </summary>
	private const int RACE_START_STEPS = FADE_STEPS + 204;	// the fade-in, a red light a second, a second more, then the cars are set ready

	/// <summary>
	/// With a scene name, registers the scenes and loads that scene at once, before any step is
	/// run.
	/// </summary>
	private static void run (int steps, string scene = null) {
		if (scene != null) {
			Scenes.register ();
			SceneManager.LoadScene (scene);
			Engine.loadScene ();
		}
		for (int i = 0; i < steps; i++) {
			Engine.step ();
		}
	}

	[Fact]
	public void tapToStartBlinksThenATapFadesToBlackAndLoadsScene1 () {
		run (24, "main menu scene");
		// Found now, while it shows, since Find skips inactive objects; the kept reference lets
		// its activeSelf be read while it is hidden.
		GameObject tapToStart = GameObject.Find ("tap to start");
		// It hides on step 25 and shows again on step 50.
		run (1);
		Assert.False (tapToStart.activeSelf);
		run (24);
		Assert.False (tapToStart.activeSelf);
		run (1);
		Assert.True (tapToStart.activeSelf);

		GameObject.Find ("Full Screen Button").GetComponent<IPointerDownHandler> ().OnPointerDown (new PointerEventData ());
		run (FADE_STEPS - 1);
		Assert.True (tapToStart == null);
		// After 61 steps alpha has risen by 61 × 0.02 × 0.8 = 0.976, inside the range.
		Assert.InRange (FadingController.getInstance ().alpha, 0.9f, 0.99f);
		Assert.Equal ("main menu scene", Engine.scene);
		run (1);
		Assert.Equal ("scene1", Engine.scene);
	}

	[Fact]
	public void scene1PlacesTheHudFadesInThenThreeRedLightsComeOnASecondApartAndTheCarsStart () {
		run (FADE_STEPS, "scene1");
		// Screen.height / 2 is 240: the pause button sits in the top half and the right button in
		// the bottom half.
		Assert.True (GameObject.Find ("Pause Button").transform.position.y > Screen.height / 2);
		Assert.True (GameObject.Find ("Left Button").transform.position.x < GameObject.Find ("Right Button").transform.position.x);
		Assert.True (GameObject.Find ("Right Button").transform.position.y < Screen.height / 2);
		Assert.True (GameObject.Find ("rank number").transform.localPosition.x > 0);
		Assert.Equal (0, FadingController.getInstance ().alpha);

		run (50);
		// Every light object exists from the start, so Find returning null means that light is
		// inactive.
		Assert.NotNull (GameObject.Find ("red light1"));
		Assert.Null (GameObject.Find ("red light2"));
		run (51);
		Assert.NotNull (GameObject.Find ("red light2"));
		Assert.Null (GameObject.Find ("red light3"));
		run (51);
		Assert.NotNull (GameObject.Find ("red light3"));
		Assert.All (Scenes.cars, car => Assert.False (car.isReady));
		run (52);
		Assert.False (Scenes.trafficLight.gameObject.activeSelf);
		Assert.All (Scenes.cars, car => Assert.True (car.isReady && car.GetComponent<Rigidbody2D> ().velocity.magnitude > 0));
	}

	[Fact]
	public void holdingLeftOrRightTurnsThePlayersCarUntilLetGoAndTheCameraFollowsIt () {
		run (RACE_START_STEPS + 20, "scene1");
		Transform player = Scenes.cars [0].transform;
		GameObject leftButton = GameObject.Find ("Left Button");
		leftButton.GetComponent<IPointerDownHandler> ().OnPointerDown (new PointerEventData { selectedObject = leftButton });
		run (10);
		// up.x is minus the sine of the heading angle, so below -0.5 means more than 30° to the
		// left.
		Assert.True (player.up.x < -0.5f);
		leftButton.GetComponent<IPointerUpHandler> ().OnPointerUp (new PointerEventData { selectedObject = leftButton });
		Vector2 heading = player.up;
		run (10);
		Assert.Equal (heading, (Vector2)player.up);

		GameObject rightButton = GameObject.Find ("Right Button");
		rightButton.GetComponent<IPointerDownHandler> ().OnPointerDown (new PointerEventData { selectedObject = rightButton });
		run (10);
		Assert.True (player.up.x > heading.x + 0.5f);
		Assert.True (Vector2.Distance (Camera.main.transform.position, player.position) < 0.5f);
	}

	[Fact]
	public void steeringBeforeTheStartOrWhilePausedAndPausingBeforeTheStartChangeNothing () {
		// One step in, the race has not started, so the pause click leaves the window hidden.
		run (1, "scene1");
		GameObject leftButton = GameObject.Find ("Left Button");
		leftButton.GetComponent<IPointerDownHandler> ().OnPointerDown (new PointerEventData { selectedObject = leftButton });
		GameObject.Find ("Pause Button").GetComponent<Button> ().onClick.Invoke ();
		Assert.False (Scenes.pauseWindow.activeSelf);
		run (RACE_START_STEPS + 10);
		// The left press is never released, yet the heading stays straight up through the start
		// and ten steps more.
		Assert.Equal (0, Scenes.cars [0].transform.up.x);

		GameObject.Find ("Pause Button").GetComponent<Button> ().onClick.Invoke ();
		leftButton.GetComponent<IPointerDownHandler> ().OnPointerDown (new PointerEventData { selectedObject = leftButton });
		GameObject.Find ("Continue Button").GetComponent<Button> ().onClick.Invoke ();
		run (10);
		Assert.Equal (0, Scenes.cars [0].transform.up.x);
	}

	[Fact]
	public void aiCarsRunOnTileAfterTileRoundTheTrack () {
		run (RACE_START_STEPS, "scene1");
		// Fourteen rounds of 100 steps, 28 seconds in all; in every round each AI car must add at
		// least one tile.
		for (int i = 0; i < 14; i++) {
			int[] blocksRan = Array.ConvertAll (Scenes.cars, car => car.getNumberOfBlocksRan ());
			run (100);
			for (int car = 1; car < 5; car++) {
				Assert.True (Scenes.cars [car].getNumberOfBlocksRan () > blocksRan [car]);
			}
		}
		// cars [1..] is the four AI cars, each now on lap 1.
		Assert.All (Scenes.cars [1..], car => Assert.Equal (1, car.getCurrentLap ()));
	}

	[Fact]
	public void aCarOnTheGrassHasDragSixAndBackOnTheTrackDragThree () {
		run (1, "scene1");
		Transform car = Scenes.cars [1].transform;
		Vector3 start = car.position;
		// The grass collider's centre is (80, 50), inside the infield box and off every tile.
		car.position = GameObject.Find ("grass collider").transform.position;
		run (1);
		Assert.Equal (6, car.GetComponent<Rigidbody2D> ().drag);
		car.position = start;
		run (1);
		Assert.Equal (3, car.GetComponent<Rigidbody2D> ().drag);
	}

	[Fact]
	public void reachingTileZeroFromOneOfTheLastTwoTilesAndNoOtherCountsALap () {
		run (1, "scene1");
		AbstractCarController player = Scenes.cars [0];
		Vector3 tileZero = player.transform.position;
		// Pairs of the tile left and the lap expected after returning to tile 0: from tile 25 the
		// lap becomes 1, from tile 24 it becomes 2, and from tiles 23 and 1 it stays 2.
		int[][] fromTileAndLaps = { new[] { 25, 1 }, new[] { 24, 2 }, new[] { 23, 2 }, new[] { 1, 2 } };
		foreach (int[] fromTileAndLap in fromTileAndLaps) {
			player.transform.position = GameObject.FindGameObjectWithTag ("track" + fromTileAndLap [0]).transform.position;
			run (1);
			player.transform.position = tileZero;
			run (2);
			Assert.Equal (fromTileAndLap [1], player.getCurrentLap ());
			Assert.Equal (fromTileAndLap [1].ToString (), Scenes.lapNumber.GetComponent<Image> ().sprite.name);
		}
	}

	[Fact]
	public void theRankCountsCarsThatRanMoreTilesAndOnATieThoseNearerTheNextTile () {
		run (1, "scene1");
		// Player on tile 1 at (160, 40); car 1 on tile 3 has run more tiles; car 2 at (160, 45) is
		// 15 units from tile 2's centre against the player's 20; car 3 is farther; car 4 stays on
		// tile 0. Two cars lead, so the rank is 3.
		Vector3 tileOne = GameObject.FindGameObjectWithTag ("track1").transform.position;
		Scenes.cars [0].transform.position = tileOne;
		Scenes.cars [1].transform.position = GameObject.FindGameObjectWithTag ("track3").transform.position;
		Scenes.cars [2].transform.position = tileOne + new Vector3 (0, 5, 0);	// nearer tile 2
		Scenes.cars [3].transform.position = tileOne - new Vector3 (0, 5, 0);
		run (2);
		Assert.Equal ("3", Scenes.rankNumber.GetComponent<Image> ().sprite.name);
	}

	[Fact]
	public void pauseStopsEveryCarAndContinueGivesEachItsSpeedBack () {
		run (RACE_START_STEPS + 50, "scene1");
		Vector2[] velocities = Array.ConvertAll (Scenes.cars, car => car.GetComponent<Rigidbody2D> ().velocity);
		GameObject.Find ("Pause Button").GetComponent<Button> ().onClick.Invoke ();
		run (10);
		Assert.True (Scenes.pauseWindow.activeSelf);
		Assert.All (Scenes.cars, car => Assert.Equal (Vector2.zero, car.GetComponent<Rigidbody2D> ().velocity));

		GameObject.Find ("Continue Button").GetComponent<Button> ().onClick.Invoke ();
		Assert.False (Scenes.pauseWindow.activeSelf);
		// Continue hides the window and restores each velocity at once, with no step run.
		Assert.Equal (velocities, Array.ConvertAll (Scenes.cars, car => car.GetComponent<Rigidbody2D> ().velocity));
	}

	[Fact]
	public void theMainMenuButtonHidesTheHudAndGoesBackToAMenuThatFadesAgain () {
		run (RACE_START_STEPS, "scene1");
		GameObject.Find ("Pause Button").GetComponent<Button> ().onClick.Invoke ();
		GameObject.Find ("Main Menu Button").GetComponent<Button> ().onClick.Invoke ();
		Assert.False (Scenes.lap.activeSelf || Scenes.rankNumber.activeSelf);
		// The left button is moved off screen, to a negative x.
		Assert.True (GameObject.Find ("Left Button").transform.position.x < 0);
		run (FADE_STEPS);
		Assert.Equal ("main menu scene", Engine.scene);

		// New Game Object is the name a nameless new GameObject () gets; the first active one is
		// read here.
		SpriteRenderer blackScreen = GameObject.Find ("New Game Object").GetComponent<SpriteRenderer> ();
		GameObject.Find ("Full Screen Button").GetComponent<IPointerDownHandler> ().OnPointerDown (new PointerEventData ());
		run (FADE_STEPS - 1);
		// After 61 steps of the second fade the black screen's alpha is over 0.9.
		Assert.True (blackScreen.color.a > 0.9f);
		run (1);
		Assert.Equal ("scene1", Engine.scene);
	}

	[Fact]
	public void wheelsStepUnderSpeedFifteenFrontWheelsTurnWithin37DegreesAndTheShadowSitsBelowLeft () {
		run (1, "scene1");
		AbstractCarController player = Scenes.cars [0];
		Vector3 shadow = player.transform.FindChild ("car shadow").position;
		// The shadow sits 0.2 below and 0.2 left of the car, checked to four decimals.
		Assert.Equal (player.transform.position.x - 0.2f, shadow.x, 4);
		Assert.Equal (player.transform.position.y - 0.2f, shadow.y, 4);

		// on the grass the car stays under speed 15
		player.transform.position = GameObject.Find ("grass collider").transform.position;
		run (RACE_START_STEPS);
		SpriteRenderer wheel = player.transform.FindChild ("rear_wheel_left").GetComponent<SpriteRenderer> ();
		SortedSet<string> slowWheelSprites = new SortedSet<string> ();
		for (int i = 0; i < 100; i++) {
			run (1);
			slowWheelSprites.Add (wheel.sprite.name);
		}
		// Under speed 15 the rear wheel steps through wheel0 to wheel2 and never shows wheel3; the
		// SortedSet keeps the names in the same order as the array.
		Assert.Equal (new[] { "wheel0", "wheel1", "wheel2" }, slowWheelSprites);
		run (200);
		Assert.True (player.GetComponent<Rigidbody2D> ().velocity.magnitude > 15);
		Assert.Equal ("wheel3", wheel.sprite.name);

		Rigidbody2D aiCar = Scenes.cars [1].GetComponent<Rigidbody2D> ();
		// An AI car faces within 0.1 of its direction of travel.
		Assert.True (Vector2.Distance (aiCar.transform.up, aiCar.velocity.normalized) < 0.1f);

		// right-angle turns in one step, to the right and back to the left
		foreach (Vector2 velocity in new[] { new Vector2 (20, 0), new Vector2 (0, 20) }) {
			player.GetComponent<Rigidbody2D> ().velocity = velocity;
			run (1);
			Vector3 frontWheel = player.transform.FindChild ("front_wheel_left").up;
			// A velocity of (20, 0) is expected to give -37° and (0, 20) to give +37°, with
			// degrees counted counterclockwise from +y and checked to three decimals.
			Assert.Equal (velocity.y > 0 ? 37 : -37, Math.Atan2 (-frontWheel.x, frontWheel.y) * Mathf.Rad2Deg, 3);
		}
	}
}
