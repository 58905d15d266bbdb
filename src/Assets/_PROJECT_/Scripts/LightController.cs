/*
 * Start-of-race light. After GameController sets isStarted, it turns on the three red lights one
 * at a time, each when the accumulated time passes 1.0. At the next pass it sets isReady and
 * deactivates its own object, which stops further updates.
 */
using UnityEngine;

public class LightController : MonoBehaviour {

	public bool isStarted;
	public bool isReady;

	private int lightIndex;
	private float accumulatedTime;
	private GameObject[] redLightObj;

	// Use this for initialization
	void Start () {
		isReady = isStarted = false;
		lightIndex = 0;
		accumulatedTime = 0;

		redLightObj = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			redLightObj [i] = GameObject.Find ("red light" + (i + 1)); 
			redLightObj [i].SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isStarted) {
			accumulatedTime += Time.fixedDeltaTime;
			
			if (accumulatedTime > 1.0f) {
				if (lightIndex < 3) {
					redLightObj [lightIndex].SetActive (true);
					lightIndex++;
				} else {
					isReady = true;	
					gameObject.SetActive (false);
				}
				accumulatedTime = 0.0f;
			}
		}
	}
}
