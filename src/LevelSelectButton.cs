/*
 * Starts a level by id. It looks for the level JSON under Resources first and falls back to a web
 * request, then hands the text to LevelManager's statics and loads the "Load" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class LevelSelectButton : MonoBehaviour {
	public UILabel buttonText;
	public int levelId;
	public string path = "Levels";

	public void LoadLevel(){
			LoadLevelFromResources();
	}

	/*
	 * get level map from resources folder
	 * 
	 */
	private void LoadLevelFromResources(){

		// The path pads the id to three digits, so path "Levels", continent "2" and id 7 give
		// "Levels/2/007".
		TextAsset textAsset = Resources.Load<TextAsset>(string.Format("{0}/{1}/{2:000}",path, LoadLevelsEvent.continentID, levelId));

		if(textAsset != null){
			LevelManager.id = levelId;
			LevelManager.levelJSON = textAsset.text;
			Application.LoadLevel("Load");
		}
		else{
			Debug.LogError("Error: can't find the level file: " + string.Format("{0}/{1}/{2:000}",path, LoadLevelsEvent.continentID, levelId));
			Debug.Log ("Tryin web...");
			StartCoroutine(LoadLevelData(levelId));
		}
	}

	/*
	 * get level map from web, if it's not in resources
	 * 
	 */
	private IEnumerator LoadLevelData(int id){

		WWW response = new WWW("http://levels.example/api.php?id="+id);

		yield return response;
		// On a network error nothing is loaded and the scene stays as it is.
		if(response.error == null){
			if(response.text == null || response.text == "null")
			        {
						// Empty JSON makes LevelManager fall back to its bundled level asset.
						LevelManager.levelJSON = string.Empty;
						Debug.Log("error");
					}
			else
			{
				Debug.Log("sucess");
				LevelManager.id = id;
				LevelManager.levelJSON = response.text;
				// Clearing the cached list makes LoadLevelsEvent fetch it again the next time it
				// starts.
				LoadLevelsEvent._JsonMsg = string.Empty;

			}

			Application.LoadLevel("Load");
		}
	}
}
