/*
 * Singleton, shared by the menu and race scenes, that draws a full-screen black sprite and
 * animates its alpha. init sets the start alpha and direction: starting fully opaque fades in, and
 * any other start fades to black. Callers call fade once per physics step until isFinished reports
 * the end.
 */
using UnityEngine;

public class FadingController
{
	private const float FADE_SPEED = 0.8f;

	private bool fadeIn;
	public float alpha;
	private SpriteRenderer blackSpriteRenderer;

	private static FadingController fadingController;

	private FadingController ()
	{
	}

	public static FadingController getInstance() {
		if (fadingController == null) {
			fadingController = new FadingController ();
		}
		return fadingController;
	}

	/// <summary>
	/// The overlay is built only when no renderer exists, which includes one destroyed by a scene
	/// load because Unity's null check treats that as null. When the overlay is reused, its colour
	/// is updated only on the next fade call.
	/// </summary>
	public void init(float alpha, int sortingOrder) {		
		this.alpha = alpha;

		fadeIn = alpha > 0.99f;

		if (blackSpriteRenderer == null) {
			// draw a black screen on top of everything for fading effect
			GameObject blackScreenObj = new GameObject ();
			blackScreenObj.AddComponent<SpriteRenderer> ();
			Sprite blackScreenSprite = Resources.Load<Sprite> ("sprites/black");
			blackScreenObj.GetComponent<SpriteRenderer> ().sprite = blackScreenSprite;
			blackSpriteRenderer = (SpriteRenderer)(blackScreenObj.GetComponent (typeof(SpriteRenderer)));		
			blackScreenObj.transform.localScale = new Vector3 (Screen.width, Screen.height, 1);
			blackScreenObj.transform.localPosition = Vector3.zero;
			blackSpriteRenderer.sortingOrder = sortingOrder;
			blackSpriteRenderer.color = new Color (1, 1, 1, alpha);
		}
	}

	public void fade() {
		if (fadeIn) {
			// At 0.8 per second and a 0.02 s step, a full fade takes about 63 steps.
			alpha -= FADE_SPEED * Time.fixedDeltaTime;
			alpha = Mathf.Clamp01 (alpha);
			if (alpha < 0.01f) {
				alpha = 0.0f;
			}
		} else {
			alpha += FADE_SPEED * Time.fixedDeltaTime;
			alpha = Mathf.Clamp01 (alpha);
			if (alpha > 0.99f) {
				alpha = 1.0f;
			}
		}
		blackSpriteRenderer.color = new Color (1, 1, 1, alpha);
	}

	public bool isFinished () {
		if (fadeIn) {
			return alpha < 0.01f;
		}
		return alpha > 0.99f;
	}

}
