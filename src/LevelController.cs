/*
 * Turns a level's JSON text into a LevelData. The "data" object supplies the name, grid size, id
 * and item limits, and its "grid" array of rows is mapped cell by cell onto MapElement values.
 * Returns null when the JSON has no "data" node.
 */
using SimpleJSON;
using UnityEngine;

public class LevelController : MonoBehaviour {

	/// <summary>
	/// Grid codes are 1 sheep, 2 internet, 3 wall and 4 virus sheep; any other number leaves the
	/// cell as None.
	/// </summary>
	private int sheepJsonId = 1;
	private int internetJsonId = 2;
	private int wallJsonId = 3;
	private int virusSheepJsonId = 4;

	public LevelData ParseLevelData(string json){

		LevelData data = null;
		JSONNode node = JSON.Parse(json);
		if(node["data"] != null){
			JSONClass nodeData = node["data"].AsObject;

			int antivirusCount = 0;
			if(nodeData["avhublimit"] != null){
				antivirusCount = nodeData["avhublimit"].AsInt;
			}

			data = new LevelData(nodeData["name"].Value,
			                     nodeData["gridcols"].AsInt,
			                     nodeData["gridrows"].AsInt,
			                     nodeData["id"].AsInt,
			                     nodeData["wirelimit"].AsInt,
			                     nodeData["hublimit"].AsInt,
			                     nodeData["wifilimit"].AsInt,
			                     antivirusCount);

			//generate map
			JSONArray yArr = nodeData["grid"].AsArray;
			// The outer array holds rows (y) and each inner array holds columns (x); SetMapElement
			// drops cells beyond gridcols or gridrows.
			for(int i = 0; i < yArr.Count; i++){
				JSONArray xArr = (yArr[i]).AsArray;
				for(int j = 0; j < xArr.Count; j++){

					data.SetMapElement(j,i,xArr[j].AsInt == sheepJsonId ? MapElement.Sheep :
					                   xArr[j].AsInt == internetJsonId ? MapElement.Internet :
					                   xArr[j].AsInt == wallJsonId ? MapElement.Wall :
					                   xArr[j].AsInt == virusSheepJsonId ? MapElement.VirusSheep :
					                   MapElement.None);

				}
			}
		}

		return data;
	}
}
