/*
 * Shows the locally saved sheep total on the label, 0 if unset. updateSheeps appends " sheep", and
 * getSheepOnly shows just the number.
 */
using UnityEngine;
using SimpleJSON;

public class GetMySheep : MonoBehaviour {
	public UILabel label;
	public bool getOnEnable;
	// Use this for initialization
	void OnEnable () {
		if (getOnEnable) {
			getSheepOnly ();
		}
	}
	public void updateSheeps(){
		label.text = PlayerPrefs.GetInt("TotalSheep",0)+ " sheep";
	}
	
	public void getSheepOnly(){
		label.text = PlayerPrefs.GetInt("TotalSheep",0).ToString();
	}
}
