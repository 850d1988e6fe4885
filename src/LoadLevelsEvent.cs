/*
 * Fetches the level list JSON and caches it in the static _JsonMsg so later scenes reuse it
 * without a request. It then sends the text to receiver by SendMessage, or sends badMessage when
 * nothing was loaded. The static continentID prefixes level keys and resource paths elsewhere.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelsEvent : MonoBehaviour {
	public GameObject receiver;//who will listen when this function is done
	public string message;
	public string badMessage;
	public string parameters;
	
	public string levelJSONLocation = "http://levels.example/api.php";

	public static string _levelJSONLocation = string.Empty;
	public static string continentID = string.Empty;
	public static string continentName = string.Empty;

	public static string _JsonMsg = string.Empty;

	void Start () {
		// A non-empty static URL overrides the value set in the Inspector.
		if (_levelJSONLocation != string.Empty)
		{
			levelJSONLocation = _levelJSONLocation;

		}

		if(_JsonMsg != string.Empty){
			parameters = _JsonMsg;
			OnLevelsLoadedCallBack();
		}
		else{
			StartCoroutine(LoadLevels());
		}
	}
	
	void Update () {
	}

	private IEnumerator LoadLevels()
	{

		WWW hs_get = new WWW (levelJSONLocation);
		yield return hs_get;
		if (hs_get.error != null){
			print("There was an error getting the high score: " + hs_get.error);
			parameters = string.Empty;
		}
		else{
			parameters = hs_get.text;
			_JsonMsg = hs_get.text;
		}

		OnLevelsLoadedCallBack();
	}

	private void OnLevelsLoadedCallBack()
	{
		//default reciever
		receiver = receiver ?? gameObject;
		//default message
		message = message == string.Empty ? "OnLevelsLoadedEnded" : message;
		
		// An empty result, whether from an error or a blank reply body, goes to badMessage with no
		// argument.
		if(parameters == string.Empty)
			receiver.SendMessage(badMessage);
		else	
			receiver.SendMessage(message, parameters);
	}
}
