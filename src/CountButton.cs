/*
 * On a mouse press while the game is active, this marks the game inactive and sends each target
 * the message at the same index, so it fires once until something reactivates the game.
 */
using UnityEngine;

public class CountButton : MonoBehaviour {
	private InputControl inputControl;
	public GameObject[] targets;
	public string[] message;

	// Use this for initialization
	void Start () {
		inputControl = InputControl.instance;
	}

	void OnMouseDown () {
		if(inputControl.isGameActive) {
			inputControl.isGameActive = false;
			// message needs at least as many entries as targets.
			for(int i=0;i < targets.Length; i++) {
				targets[i].SendMessage(message[i]);
			}
		}
	}
}
