using UnityEngine;

public class WheelAnimator : MonoBehaviour {

	private const float carSpeedThreshold = 15.0f;		// if the speed is greater than this threshold, the wheels will appear to be moving
	
	public Sprite[] sprites;
	public float carSpeed;
	private SpriteRenderer spriteRenderer;
	private float framesPerSecond;
	private int index;

	// Use this for initialization
	void Start () {
		index = 0;
		spriteRenderer = GetComponent<Renderer> () as SpriteRenderer;
	}

	// Update is called once per frame
	void Update () {

	}

	public void updateSprite() {
		// Below 15 the sprite cycles through 0 to 2; at 15 or above, sprite 3 is shown. At least
		// four sprites are needed.
		if (carSpeed < carSpeedThreshold) {
			spriteRenderer.sprite = sprites [index];
			index++;
			index %= 3;
		} else {
			spriteRenderer.sprite = sprites [3];
		}
	}

	/// <summary>
	/// Shows the given sprite without changing the cycle position.
	/// </summary>
	public void updateSprite(int index) {
		spriteRenderer.sprite = sprites[index];
	}
}
