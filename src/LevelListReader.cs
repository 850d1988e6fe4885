/*
 * Parses a JSON text and copies the string entries of data.levels into the public list array,
 * logging each one. Input without a "data" node leaves list unchanged.
 */
using UnityEngine;
using SimpleJSON;

public class LevelListReader : MonoBehaviour {
	public TextAsset textAsset;
	public string[] list;
	// Use this for initialization
	void Start () {
	
	}
	
	private void GetList(string json){

		JSONNode node = JSON.Parse(json);
		if(node["data"] != null){

			Debug.Log("skaito");

			JSONClass nodeData = node["data"].AsObject;
			JSONArray arr = nodeData["levels"].AsArray;


			list = new string[arr.Count];
			for(int i = 0; i < arr.Count; i++){
				
				list[i] = arr[i];
				Debug.Log(list[i]);
			}



		}
	}
}
