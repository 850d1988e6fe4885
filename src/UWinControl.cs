/*
 * Warns in Awake when either store id still reads "EMPTY". Hides the rate button once PlayerPrefs
 * holds the rate flag value 100, which Rate sets after opening the Android market page.
 */
using UnityEngine;

public class UWinControl : MonoBehaviour {

	public UIGrid grid;
	public GameObject rateButton;



	public string ANDROID_MARKET_ID = "EMPTY";
	public string IOS_MARKET_ID = "EMPTY";
	void Awake(){
		if (ANDROID_MARKET_ID == "EMPTY") {
			Debug.LogError("SET ANDROID MARKET ID");
		}
		if (IOS_MARKET_ID == "EMPTY") {
			Debug.LogError("SET IOS APP STORE ID");
		}
	}

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("DontShowRate", 0) == 100) {
			rateButton.SetActive(false);
			// This sets repositionNow rather than calling Reposition, so the grid closes the gap
			// left by the hidden button.
			grid.repositionNow = true;
		}
	}

	public void Rate(){
		Application.OpenURL ("market://details?id=" + ANDROID_MARKET_ID);
		rateButton.SetActive (false);
		grid.Reposition ();
		PlayerPrefs.SetInt ("DontShowRate", 100);
		PlayerPrefs.Save ();
	}
}
