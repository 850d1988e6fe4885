/*
 * As soon as this object wakes, waits time seconds (0.3 by default) and then loads the scene named
 * Game.
 */
using UnityEngine;
using System.Collections;

public class LoadGameDelayed : MonoBehaviour {
	public float time = 0.3f;
	// Use this for initialization
	void Awake () {
		StartCoroutine (loadAfterDelay ());
	
	}
	
	IEnumerator loadAfterDelay() {
		yield return new WaitForSeconds(time);
		Application.LoadLevel("Game");
	}
}
