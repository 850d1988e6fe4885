/*
 * Builds the paged level table once LoadLevelsEvent delivers the JSON by SendMessage. The level
 * ids in data.levels are read into a list, and each becomes a LevelIcon in a LevelGroup page of up
 * to maxLevelsInPage icons. The share of all possible stars earned is passed to conPrc. A missing
 * root object shows an error text instead.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LevelTableCreator : MonoBehaviour {
	public GameObject levelGroupPrefab;
	public GameObject levelButtonPrefab;

	public TextMesh textMesh;

	public UIGrid rootMeniu;

	public ContinentNameAndPercent conPrc;

	private List<string> _levelsInfo = new List<string>();
	
	public string rootJSONObjectName = "data";
	public int maxLevelsInPage = 20;

	void Start () {		
	}
	
	void Update () {

	}

	void CreateTable(){
		
		GameObject tTemp = Instantiate(levelGroupPrefab) as GameObject;

		int levelCountInPage = 0;

		rootMeniu.AddChild(tTemp.transform);

		float percent = 0;
		float ccount = 0;
		int wasVisible = 0;
		// This is the budget of unplayed levels that LevelIcon may still show as playable; it is
		// decremented through the ref argument.
		int stagesStillHidden = 3;
		
		for (int i = 0; i < _levelsInfo.Count; i++){
			
			if(levelCountInPage == maxLevelsInPage){
				
				levelCountInPage = 0;				
				
				tTemp.SendMessage("InvokeReposition");
				
				tTemp = Instantiate(levelGroupPrefab) as GameObject;
				rootMeniu.AddChild(tTemp.transform);
			}
			
			GameObject buttonObject = Instantiate(levelButtonPrefab) as GameObject;
			LevelIcon tLevelButtonControler = buttonObject.GetComponent<LevelIcon>();
			

			if(tLevelButtonControler)
			{
				tLevelButtonControler.SetID(int.Parse(_levelsInfo[i]));
				// An icon unlocks when it is the first one or when the previous icon returned
				// stars; its return value feeds the next icon and the running total.
				wasVisible = tLevelButtonControler.Init((wasVisible!=0 || i == 0),i+1,ref stagesStillHidden);
				
				ccount+=wasVisible;
			}


			
			tTemp.SendMessage("AddChild",buttonObject);

			
			levelCountInPage++;
		}		
		
		tTemp.SendMessage("InvokeReposition");
		rootMeniu.Reposition();
		rootMeniu.gameObject.SendMessage("Recenter");
		
		// Each level allows three stars, so 4 levels with 3+2+0+0 stars give 5/12, about 0.42. An
		// empty list gives 0.
		percent = _levelsInfo.Count > 0 ? ccount/(_levelsInfo.Count*3f) : 0;
		
		conPrc.percent = percent;
	}
	private void OnLevelsLoadedEndedError()
	{
		Debug.LogError("NO INTERNET OR BAD JSON");

		if(textMesh != null){
			textMesh.text = "No internet connectivity or bad JSON file \n You can check JSON file in http://www.jsonlint.com";
		}
	}
	
	private void OnLevelsLoadedEnded(string jsonFile)
	{

		JSONNode node  = JSON.Parse(jsonFile);
		
		if(node[rootJSONObjectName] != null){
			JSONClass nodeData = node[rootJSONObjectName].AsObject;
			JSONArray arr = nodeData["levels"].AsArray;
			
			_levelsInfo = new List<string>();
			
			for(int i = 0; i < arr.Count; i++)
			{
				_levelsInfo.Add(arr[i]);
			}
			
			CreateTable();
		}
		else{
			OnLevelsLoadedEndedError();
		}
	}
}
