/*
 * Switches a wire between two looks: index 0 of wires is the inactive look and index 1 the active
 * one, and only one is shown at a time.
 */
using UnityEngine;

public class SingleWire : MonoBehaviour {
	public GameObject[] wires;

	public void makeInactive(){
		wires [0].SetActive (true);
		wires [1].SetActive (false);
	}
	public void makeActive(){
		wires [0].SetActive (false);
		wires [1].SetActive (true);
	}
}
