/*
 * Fetches the level list from the web once at start and builds one button per level from a
 * template, stacking them 120 units apart. Each button is labelled with the level name and its
 * saved stars. The reply is sorted by id first, so buttons follow id order rather than reply
 * order. On a request error no buttons are made and the template stays visible.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class LevelSelect: MonoBehaviour
{
	private bool isLevelDataLoaded; 
	public UIScrollView ScrollView;
	public UIGrid grid;
	public GameObject levelButton;
	private string levelsApiUrl = "http://levels.example/api.php";


	
	IEnumerator Start() 
	{
		WWW response = new WWW(levelsApiUrl);

		yield return response;

		if(response.error == null)
		{
			JSONNode levelData =sortById(JSON.Parse(response.text));
		
				int id = 0;
				for(int i=0;i<levelData.Count;i++)
				{
				GameObject go = Instantiate(levelButton,levelButton.transform.position,Quaternion.identity) as GameObject;
				go.transform.parent = levelButton.transform.parent;
				go.transform.localPosition = levelButton.transform.localPosition+new Vector3(0,-120*id,0);
				go.transform.localScale = Vector3.one;
				go.SetActive(true);
			
				LevelSelectButton levelSelect = go.GetComponent<LevelSelectButton>();
				string stars = string.Empty;
				string levelName = "_Level" + levelData[i]["id"];
			
				// Saved stars of 1 to 3 become that many asterisks; 0, a missing key or any other
				// value shows none.
				int stInt = PlayerPrefs.GetInt(levelName,0);
			
				switch(stInt)
				{
				case 0:	stars = string.Empty;break;
				case 1:	stars = "*";break;
				case 2:	stars = "**";break;
				case 3:	stars = "***";break;
				default: stars = string.Empty;break;
				}
			
				levelSelect.buttonText.text = "Name: "+ levelData[i]["name"] + " "+stars; 
				levelSelect.levelId = levelData[i]["id"].AsInt;
				id++;
			
				}
			isLevelDataLoaded=true;
			levelButton.SetActive(false);
			
			



		}
	}
	
	/// <summary>
	/// Bubble sort in place by each entry's integer id: passes repeat until one makes no swap, and
	/// the same node is returned. Entries whose id is missing or not numeric compare as 0.
	/// </summary>
	public JSONNode sortById(JSONNode levelData)
	{
		JSONNode tempHolder = new JSONNode();
		var swapped = true;
		while(swapped)
		{
			swapped = false;
			for(var i = 0; i < levelData.Count-1; i++)
			{
				if(levelData[i]["id"].AsInt > levelData[i+1]["id"].AsInt)
				{
					swapped = true;
					tempHolder = levelData[i];
					levelData[i] = levelData[i+1];
					levelData[i+1] = tempHolder;
				}
			}
		}
		return levelData;
	}
}
