using UnityEngine;

public class FakeLevelUnlock : MonoBehaviour {
	
	
	/// <summary>
	/// Writes fixed progress for the current continent: level 1 gets 2 stars, level 2 is open,
	/// level 3 is -1.
	/// </summary>
	void Awake () {
		PlayerPrefs.SetInt(LoadLevelsEvent.continentID +"_Level1", 2);
		PlayerPrefs.SetInt(LoadLevelsEvent.continentID +"_Level2", 0);
		PlayerPrefs.SetInt(LoadLevelsEvent.continentID +"_Level3", -1);
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
