/*
 * On click, erases every PlayerPrefs value and reloads scene 0.
 */
using UnityEngine;

public class FreshStart : MonoBehaviour {

	void OnClick () {
		PlayerPrefs.DeleteAll();
		Application.LoadLevel(0);
	}
}
