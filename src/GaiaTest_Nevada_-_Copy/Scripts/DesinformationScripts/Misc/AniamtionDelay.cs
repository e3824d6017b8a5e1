/*
 * Plays the attached animation on each frame that the radar's z rotation is within 30 degrees of
 * radarRotation.
 */
using UnityEngine;

public class AniamtionDelay : MonoBehaviour {

	public Transform radar;
	public float radarRotation;
	private Animation myAnim;

	// Use this for initialization
	void Awake () {
		myAnim = GetComponent<Animation> ();
	}

	void Update() {
		if(Mathf.Abs(radar.rotation.eulerAngles.z - radarRotation)<30) {
			myAnim.Play();
		}
	}
}
