// Does the Unity player's part: loads the scenes, steps the frames and turns typed commands into touches and clicks.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
	private const string COMMANDS = "commands: tap, left down, left up, right down, right up, pause, continue, menu, run N";

	public static void Main () {
		Scenes.register ();
		SceneManager.LoadScene ("main menu scene");
		Engine.loadScene ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// Splitting with RemoveEmptyEntries and joining with single spaces lets extra spaces
			// through: "  left   down " gives the words left and down and the command "left down".
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			string command = string.Join (" ", words);
			int steps;
			if (command == "tap") {
				// A tap sends only a press; no release follows it.
				press ("Full Screen Button", true);
			} else if (words.Length == 2 && (words [0] == "left" || words [0] == "right") && (words [1] == "down" || words [1] == "up")) {
				press (words [0] == "left" ? "Left Button" : "Right Button", words [1] == "down");
			} else if (command == "pause" || command == "continue" || command == "menu") {
				click (command == "pause" ? "Pause Button" : command == "continue" ? "Continue Button" : "Main Menu Button");
			} else if (words.Length == 2 && words [0] == "run" && int.TryParse (words [1], out steps)) {
				for (int i = 0; i < steps; i++) {
					Engine.step ();
				}
			} else {
				Console.WriteLine (COMMANDS);
			}
			// Every line, known or not, is followed by a status line; the loop ends when standard
			// input closes.
			Console.WriteLine (status ());
		}
	}

	// a pointer press or release on a button's object, given to its handler
	private static void press (string name, bool down) {
		GameObject obj = GameObject.Find (name);
		// Find skips inactive objects, so pressing a hidden or missing button does nothing.
		if (obj == null) {
			return;
		}
		// selectedObject carries the pressed object to the handler, as the tests also do.
		PointerEventData eventData = new PointerEventData { selectedObject = obj };
		if (down) {
			obj.GetComponent<IPointerDownHandler> ().OnPointerDown (eventData);
		} else {
			obj.GetComponent<IPointerUpHandler> ().OnPointerUp (eventData);
		}
	}

	// a click reaches a button only while it shows
	private static void click (string name) {
		GameObject obj = GameObject.Find (name);
		if (obj != null) {
			obj.GetComponent<Button> ().onClick.Invoke ();
		}
	}

	private static string status () {
		string status = string.Format ("time {0:0.00} | {1} | fade {2:0.00}", Engine.time, Engine.scene, FadingController.getInstance ().alpha);
		if (Engine.scene != "scene1") {
			return status + " | tap to start " + (GameObject.Find ("tap to start") != null ? "shows" : "hidden");
		}
		int lightsOn = 0;
		for (int i = 1; i <= 3; i++) {
			// FindChild, unlike GameObject.Find, also returns an inactive child, so each of the
			// three lights counts 1 while active and 0 while off.
			lightsOn += Scenes.trafficLight.transform.FindChild ("red light" + i).gameObject.activeSelf ? 1 : 0;
		}
		// Scenes puts the player's car at index 0.
		AbstractCarController player = Scenes.cars [0];
		Rigidbody2D body = player.GetComponent<Rigidbody2D> ();
		// The heading is measured from +y and grows counterclockwise: up (0, 1) gives 0° and up
		// (-1, 0) gives 90°.
		Vector3 up = player.transform.up;
		Vector3 camera = Camera.main.transform.position;
		status += string.Format (" | red lights {0}, ready {1} | pause window {2} | HUD {3}", lightsOn, Scenes.trafficLight.isReady, Scenes.pauseWindow.activeSelf ? "shows" : "hidden", Scenes.lap.activeSelf ? "shows" : "hidden");
		status += string.Format ("\n  player at ({0:0.0}, {1:0.0}), speed {2:0.0}, heading {3:0}° | camera at ({4:0.0}, {5:0.0}) | lap sprite {6}, rank sprite {7}", player.transform.position.x, player.transform.position.y, body.velocity.magnitude, Math.Atan2 (-up.x, up.y) * Mathf.Rad2Deg, camera.x, camera.y, spriteName (Scenes.lapNumber), spriteName (Scenes.rankNumber));
		foreach (AbstractCarController car in Scenes.cars) {
			status += string.Format ("\n  {0}: lap {1}, road {2}, drag {3}", car.gameObject.tag, car.getCurrentLap (), car.getCurrentRoadIndex (), car.GetComponent<Rigidbody2D> ().drag);
		}
		return status;
	}

	private static string spriteName (GameObject obj) {
		// The digit sprites are named after their digits, so the name shows which digit the HUD
		// image holds.
		Sprite sprite = obj.GetComponent<Image> ().sprite;
		return sprite == null ? "none" : sprite.name;
	}
}
