// The two scenes, built in code as the Unity editor would have laid them out; every sprite is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The track lies on a 9 by 6 grid of 20-unit tiles, whose centres run from (0, 0) to (160,
	/// 100).
	/// </summary>
	private const int TILE_SIZE = 20;
	private const int TILE_COLUMNS = 9;
	private const int TILE_ROWS = 6;

	// what the example's status reads back
	public static LightController trafficLight;
	public static GameObject pauseWindow, lap, lapNumber, rankNumber;
	/// <summary>
	/// Filled by scene1 and left as they are when another scene loads; cars [0] is the player.
	/// </summary>
	public static AbstractCarController[] cars;

	/// <summary>
	/// Maps each scene name to the method that builds it; Program and the tests call it before
	/// loading a scene.
	/// </summary>
	public static void register () {
		Engine.scenes ["main menu scene"] = mainMenu;
		Engine.scenes ["scene1"] = scene1;
	}

	private static void mainMenu () {
		camera ();
		Button button = uiObject ("Full Screen Button", null, Screen.width, Screen.height).AddComponent<Button> ();
		uiObject ("Text", button.transform, Screen.width, Screen.height).AddComponent<Text> ();
		button.gameObject.AddComponent<MainMenuController> ().fullScreenEmptyBttn = button;
		new GameObject ("tap to start");
	}

	private static void scene1 () {
		camera ();
		GameController gameController = new GameObject ("Game Controller").AddComponent<GameController> ();
		gameController.pauseButton = uiObject ("Pause Button", null, 60, 60).AddComponent<Button> ();
		pauseWindow = uiObject ("Pause Window", null, 300, 200);
		gameController.continueButton = uiObject ("Continue Button", pauseWindow.transform, 200, 60).AddComponent<Button> ();
		gameController.mainMenuButton = uiObject ("Main Menu Button", pauseWindow.transform, 200, 60).AddComponent<Button> ();
		// Ten digit sprites named 0 to 9; the HUD images take these, and the status and tests tell
		// the shown digit from the sprite's name.
		gameController.numberSprite = new Sprite[10];
		for (int i = 0; i < 10; i++) {
			gameController.numberSprite [i] = new Sprite { name = i.ToString () };
		}

		lap = uiObject ("lab", null, 60, 30);
		lapNumber = uiObject ("lab number", null, 30, 30);
		rankNumber = uiObject ("rank number", null, 30, 30);
		foreach (GameObject hud in new GameObject[] { lap, lapNumber, uiObject ("rank", null, 80, 30), rankNumber }) {
			hud.AddComponent<Image> ();
		}

		Button leftButton = uiObject ("Left Button", null, 100, 100).AddComponent<Button> ();
		Button rightButton = uiObject ("Right Button", null, 100, 100).AddComponent<Button> ();
		leftButton.gameObject.tag = "lBtn";
		rightButton.gameObject.tag = "rBtn";
		foreach (Button button in new Button[] { leftButton, rightButton }) {
			ButtonHandler buttonHandler = button.gameObject.AddComponent<ButtonHandler> ();
			buttonHandler.leftButton = leftButton;
			buttonHandler.rightButton = rightButton;
		}
		new GameObject ("GUI Text").AddComponent<GUIText> ();

		trafficLight = new GameObject ("traffic light").AddComponent<LightController> ();
		for (int i = 1; i <= 3; i++) {
			new GameObject ("red light" + i).transform.parent = trafficLight.transform;
		}

		// a ring of 26 tiles round the infield, tile 0 running along +y and turning left at each corner
		int column = TILE_COLUMNS - 1, row = 1, columnStep = 0, rowStep = 1;
		// From (8, 1) the tiles climb column 8 to row 5 (tiles 0 to 4), run left along row 5 to
		// column 0 (5 to 12), go down column 0 to row 0 (13 to 17) and go right along row 0 to
		// column 8 (18 to 25): the whole 26-cell border of the grid.
		for (int i = 0; i < 26; i++) {
			Vector2 centre = new Vector2 (column * TILE_SIZE, row * TILE_SIZE);
			Track track = collider ("track" + i, "track" + i, centre, new Vector2 (TILE_SIZE, TILE_SIZE));
			track.roadIndex = i;
			// Goal k, for k from 1 to 25, stands at tile k's centre and goal26 at tile 0's, so
			// tile i's goal is the next tile and tile 25, with goalIndex 26, points back to tile
			// 0.
			track.goalIndex = i + 1;
			new GameObject ("goal" + (i == 0 ? 26 : i)).transform.position = centre;

			int nextColumn = column + columnStep, nextRow = row + rowStep;
			// A turn happens only where the next cell would leave the grid; (columnStep, rowStep)
			// becomes (-rowStep, columnStep), so (0, 1) turns to (-1, 0), then (0, -1), then (1,
			// 0).
			if (nextColumn < 0 || nextColumn >= TILE_COLUMNS || nextRow < 0 || nextRow >= TILE_ROWS) {
				int turnedStep = columnStep;
				columnStep = -rowStep;
				rowStep = turnedStep;
			}
			column += columnStep;
			row += rowStep;
		}
		// Centre (80, 50) and size 140 by 80 span x 10 to 150 and y 10 to 90: the inner 7 by 4
		// tiles, meeting the ring's inner edges.
		collider ("grass collider", "grass", new Vector2 ((TILE_COLUMNS - 1) * TILE_SIZE / 2f, (TILE_ROWS - 1) * TILE_SIZE / 2f), new Vector2 ((TILE_COLUMNS - 2) * TILE_SIZE, (TILE_ROWS - 2) * TILE_SIZE));

		cars = new AbstractCarController[5];
		for (int i = 0; i < 5; i++) {
			GameObject carObj = new GameObject ("carAI" + (i + 1));
			carObj.tag = carObj.name;
			// The cars stand at x 156, 158, 160, 162 and 164 with y 17, all inside tile 0, which
			// spans x 150 to 170 and y 10 to 30.
			carObj.transform.position = new Vector2 ((TILE_COLUMNS - 1) * TILE_SIZE - 4 + 2 * i, TILE_SIZE - 3);
			Rigidbody2D body = carObj.AddComponent<Rigidbody2D> ();
			body.drag = 3;
			body.mass = i == 0 ? 1.5f : 0.3f;	// thrust 100 and 20: both reach about 22 units a second
			foreach (string wheel in new string[] { "front_wheel_right", "front_wheel_left", "rear_wheel_right", "rear_wheel_left" }) {
				GameObject wheelObj = new GameObject (wheel);
				wheelObj.transform.parent = carObj.transform;
				wheelObj.AddComponent<SpriteRenderer> ();
				wheelObj.AddComponent<WheelAnimator> ().sprites = new Sprite[] { new Sprite { name = "wheel0" }, new Sprite { name = "wheel1" }, new Sprite { name = "wheel2" }, new Sprite { name = "wheel3" } };
			}
			new GameObject ("car shadow").transform.parent = carObj.transform;
			cars [i] = i == 0 ? (AbstractCarController)carObj.AddComponent<CarPlayerController> () : carObj.AddComponent<CarAiController> ();
		}
	}

	/// <summary>
	/// Tagged MainCamera so that Camera.main finds it.
	/// </summary>
	private static void camera () {
		GameObject cameraObj = new GameObject ("Main Camera");
		cameraObj.tag = "MainCamera";
		cameraObj.AddComponent<Camera> ();
	}

	private static GameObject uiObject (string name, Transform parent, float width, float height) {
		GameObject obj = new GameObject (name);
		// The RectTransform replaces the object's Transform, so the parent is set after it; set
		// before, it would stay on the discarded Transform.
		obj.AddComponent<RectTransform> ().rect = new Rect { width = width, height = height };
		obj.transform.parent = parent;
		return obj;
	}

	/// <summary>
	/// Returns the Track on a box of the given size, tagged so FindGameObjectWithTag can find it.
	/// </summary>
	private static Track collider (string name, string tag, Vector2 centre, Vector2 size) {
		GameObject obj = new GameObject (name);
		obj.tag = tag;
		obj.transform.position = centre;
		obj.AddComponent<BoxCollider2D> ().size = size;
		return obj.AddComponent<Track> ();
	}
}
