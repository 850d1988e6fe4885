/*
 * Keeps the global sound switch in the PlayerPrefs key Music, where 0 means on and 1 means off. It
 * applies the switch through AudioListener.volume and shows it with the soundOn or soundOff sprite
 * on the button.
 */
using UnityEngine;

public class MusicEnable : MonoBehaviour {
	private bool musicEnabled = true;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("Music")) {
			musicEnabled = PlayerPrefs.GetInt("Music") == 0;
		}
		else {
			// With no saved value yet, this stores 0, so sound starts on.
			PlayerPrefs.SetInt("Music",0);
		}
		if(gameObject.GetComponent<UIButton>() != null) {
			if(musicEnabled) {
				gameObject.GetComponent<UIButton>().normalSprite = "soundOn";
			}
			else {
				gameObject.GetComponent<UIButton>().normalSprite = "soundOff";
			}
		}
		AudioListener.volume = (musicEnabled)?1:0;
	}
	

	/// <summary>
	/// Flips and saves the switch. Unlike Start, this assumes a UIButton is present.
	/// </summary>
	public void Click () {
		musicEnabled = !musicEnabled;
		if(musicEnabled) {
			PlayerPrefs.SetInt ("Music",0);
			gameObject.GetComponent<UIButton>().normalSprite = "soundOn";
		}
		else {
			PlayerPrefs.SetInt ("Music",1);
			gameObject.GetComponent<UIButton>().normalSprite = "soundOff";
		}
		AudioListener.volume = (musicEnabled)?1:0;
	}
}
