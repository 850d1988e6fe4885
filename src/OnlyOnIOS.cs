using UnityEngine;

public class OnlyOnIOS : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Hides this object on every platform except iPhone.
		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			gameObject.SetActive(false);
		}
	}
}
