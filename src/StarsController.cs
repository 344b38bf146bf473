/*
 * Plays the stars particle system once; later startAnimation calls do nothing.
 */
using UnityEngine;

public class StarsController : MonoBehaviour {

	public ParticleSystem stars;
	private bool playing = false;
	
	void Update () {
	
	}

	public void startAnimation () {
		if (!playing) {
			stars.Play ();
			playing = true;
		}
	}
}
