/*
 * Places the left and right steering buttons in the bottom-left corner and forwards presses and
 * releases on this object to GameController, which decides which turn to start or stop.
 * makeButtonsDisappear moves both buttons off-screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public Button leftButton;
	public Button rightButton;
	private GameController gameController;

	private const float BUTTON_BORDER = 20.0f;
	private const float BUTTON_GAP = 30.0f;

	void Start() {
		RectTransform rectTrans = leftButton.GetComponent<RectTransform> ();
		Rect rect = rectTrans.rect;

		// Centres the left button half its size plus BUTTON_BORDER from the corner, leaving a
		// 20-unit margin. The right button sits one button width plus a 30-unit gap further right,
		// and both use the left button's size.
		float x = rect.width / 2 + BUTTON_BORDER;
		float y = rect.height / 2 + BUTTON_BORDER;
		leftButton.transform.position = new Vector2 (x, y);
		x = leftButton.transform.position.x + rect.width + BUTTON_GAP;
		y = leftButton.transform.position.y;
		rightButton.transform.position = new Vector2 (x, y);

		GameObject gameControllerObj = GameObject.Find ("Game Controller");
		gameController = (GameController)(gameControllerObj.GetComponent (typeof(GameController)));
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void OnPointerDown(PointerEventData eventData) {
		gameController.OnButtonDown (eventData);
	}

	public void OnPointerUp(PointerEventData eventData) {
		gameController.OnButtonUp (eventData);
	}

	public void makeButtonsDisappear() {
		leftButton.transform.position = new Vector2 (-Screen.width, -Screen.height);
		rightButton.transform.position = new Vector2 (-Screen.width, -Screen.height);
	}
}
