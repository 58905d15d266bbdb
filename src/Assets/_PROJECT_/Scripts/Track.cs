using UnityEngine;

/// <summary>
/// Data on a track or grass trigger. goalIndex selects the object named "goal" plus the number,
/// with 0 keeping the current goal. roadIndex is the piece order used for laps.
/// </summary>
public class Track : MonoBehaviour {

	public int goalIndex;
	public int roadIndex;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
