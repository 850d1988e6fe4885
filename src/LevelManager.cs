/*
 * Builds and scores the play field of one level. Awake takes the JSON left in the static
 * levelJSON, or the bundled level asset, and parses it through LevelController. It then sizes
 * gameMap, and SpawnMap creates a tile plus any object for every cell, registering each with
 * gameObjectManager and gameMap before gameMap.done(). Sheep are kept in a list for the connection
 * counts and the star rating. addItemAt places items during play using the same registration
 * steps.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;


public class LevelManager : MonoBehaviour {
	
	private List<Sheep> _sheeps;

	public InputControl InputControl;
	public GameObjectManager gameObjectManager;

	/// <summary>
	/// These are static so the level-select scene can set id and levelJSON before this scene loads;
	/// they survive the scene change.
	/// </summary>
	public static int id = 0;
	
	public float squareSize = 5.12f;
	
	public Transform spawner;
	public int height, width;
	public string url = "http://studio.example/sheep/";
	public string arg;
	public LevelData data;

	/// <summary>
	/// Prefab slots by index: 0 base tile, 1 sheep, 2 internet, 3 wall, 4 hub, 5 WiFi, 6 virus
	/// sheep, 7 antivirus hub.
	/// </summary>
	public GameObject[] tiles;

	public Map gameMap;
	public TextAsset level;

	public AudioSource wireDragSound;
	
	public DraggableGUIElement antivirusGuiElement;
	public DraggableGUIElement wifiGuiElement;
	public DraggableGUIElement hubGuiElement;

	public static string levelJSON = string.Empty;
	
	public Transform parentMap;
	
	public Transform[][] gridPos;

	public LevelController control;

	void Awake () {
		_sheeps = new List<Sheep>();
		
		control = GetComponent<LevelController>();

		// An empty level string, or the literal text "null", falls back to the level asset
		// assigned in the Inspector.
		if(string.IsNullOrEmpty(levelJSON) || levelJSON == "null"){
			levelJSON = level.text;
		}

		data = control.ParseLevelData(levelJSON);


		height = data.Height;
		width = data.Width;

		// initMap must come before SpawnMap, which adds objects cell by cell, and done() runs only
		// after all cells are in.
		gameMap.initMap(width, height);
		SpawnMap();
		gameMap.done();
	}

	void SpawnMap(){
		int count = 0;
		Vector3 temp = spawner.position;
		GameObject tempGoj;
		TileControl tile = null;
		float oldX = spawner.position.x;

		gridPos = new Transform[width][];
		for(int i = 0; i < width; i++){
			gridPos[i] = new Transform[height];
		}

		for(int y = 0; y < height; y++){
			for(int x = 0; x < width; x++){

				// Rows are read bottom-up. With height 8, y = 0 reads data row 7, so the first
				// JSON row ends up at the highest world y.
				MapElement type = data.GetMapElement(x,(height-y-1));

				// Every cell gets a base tile one unit further along z than the spawner; the
				// object on top, if any, is spawned at the spawner itself.
				tempGoj = (GameObject) Instantiate(tiles[0], new Vector3(spawner.position.x, spawner.position.y, spawner.position.z+1), spawner.rotation);
				tile = tempGoj.GetComponent<TileControl>();
				tempGoj.transform.parent = parentMap;

				tile.x = x;
				tile.y = y;

				gridPos[x][y] = tempGoj.transform;

				// Ids run row-major from 0: with a width of 10, cell (3,2) gets id 23.
				tile.id = count;

				if(type == MapElement.None)
				{
					tile.koks = TileControl.Type.None;
				}

				if(type == MapElement.Internet)
				{
					tempGoj = Instantiate(tiles[2], spawner.position, spawner.rotation) as GameObject;
					tile.koks = TileControl.Type.Internet;
					tempGoj.transform.parent = parentMap;

					Internet internet = tempGoj.GetComponent<Internet>();
					gameObjectManager.addObject(new Vector2(x, y), internet);
				}
				
				if(type == MapElement.Sheep)
				{
					tempGoj= Instantiate(tiles[1], spawner.position, spawner.rotation) as GameObject;
					tempGoj.transform.parent = parentMap;
					tile.koks = TileControl.Type.Sheep;
					Sheep sheep = tempGoj.GetComponent<Sheep>();
					sheep.init();
					sheep.setWireDragSound(wireDragSound);
					
					gameObjectManager.addObject(new Vector2(x, y), sheep);
					_sheeps.Add(sheep);
				}
				
				// Virus sheep use their own prefab, and the virus flag is set before init, unlike
				// the hub's antiVirus flag below, which is set after init.
				if(type == MapElement.VirusSheep)
				{
					tempGoj= Instantiate(tiles[6], spawner.position, spawner.rotation) as GameObject;
					tempGoj.transform.parent = parentMap;
					tile.koks = TileControl.Type.Sheep;
					Sheep sheep = tempGoj.GetComponent<Sheep>();
					sheep.virus = true;
					sheep.init();
					sheep.setWireDragSound(wireDragSound);
					
					gameObjectManager.addObject(new Vector2(x, y), sheep);
					_sheeps.Add(sheep);
				}
				
				// The LevelController parser only produces None, Sheep, Internet, Wall and
				// VirusSheep, so the Hub, AntivirusHub and WiFi branches apply only to LevelData
				// built some other way.
				if(type == MapElement.Hub)
				{
					tempGoj = Instantiate(tiles[4], spawner.position, spawner.rotation) as GameObject;
					tempGoj.transform.parent = parentMap;
					tile.koks = TileControl.Type.Hub;
					Hub hub = tempGoj.GetComponent<Hub>();
					hub.init();
					gameObjectManager.addObject(new Vector2(x, y), hub);
				}

				if(type == MapElement.AntivirusHub){
					tempGoj = Instantiate(tiles[7], spawner.position, spawner.rotation) as GameObject;
					tempGoj.transform.parent = parentMap;
					// Antivirus hubs are recorded in gameMap as ordinary Hub cells; only the Hub
					// component's flag tells them apart.
					tile.koks = TileControl.Type.Hub;
					Hub hub = tempGoj.GetComponent<Hub>();
					hub.init();
					hub.antiVirus = true;
					gameObjectManager.addObject(new Vector2(x, y),hub);
				}
				
				if(type == MapElement.WiFi)
				{
					tempGoj = Instantiate(tiles[5],spawner.position, spawner.rotation) as GameObject;
					tempGoj.transform.parent = parentMap;
					tile.koks = TileControl.Type.WiFi;
					Wifi wifi = tempGoj.GetComponent<Wifi>();
					wifi.init(x, y);
					gameObjectManager.addObject(new Vector2(x, y), wifi);
				}
				
				if(type == MapElement.Wall)
				{
					tempGoj = Instantiate(tiles[3],spawner.position, spawner.rotation) as GameObject;
					tempGoj.transform.parent = parentMap;
					tile.koks = TileControl.Type.Wall;
				}

				gameMap.addObjectAt(x, y, tile.koks);

				// The spawner itself is moved along each row by squareSize and back to the row
				// start afterwards, so it ends one row above the grid.
				temp.x = temp.x + squareSize;

				spawner.position = new Vector3(temp.x, temp.y, temp.z);
				count++;
			}
			
			temp.y = temp.y+squareSize;
			temp.x = oldX;
			spawner.position = new Vector3(temp.x, temp.y, temp.z);
		}

	}

	public int ConnectedSheeps(){
		return _sheeps.FindAll(s => s.isConnectedToNetwork()).Count;
	}
	
	/// <summary>
	/// Maps connected sheep to 0–3 stars. With one to three sheep it grades the connected count, so
	/// 2 of 3 gives 2. With more sheep it grades the missing ones: none missing gives 3, one gives
	/// 2, two give 1, and three or more give 0, so 5 sheep with 3 connected gives 1. A level with
	/// no sheep scores 3.
	/// </summary>
	public int ConnectedSheepsRating(){

		int connectedSheepCount = _sheeps.FindAll(s => s.isConnectedToNetwork()).Count;

		if(_sheeps.Count == 1){

			if(connectedSheepCount >= 1){
				return 3;
			}
			else{
				return 0;
			}
		}

		if(_sheeps.Count == 2){

			if(connectedSheepCount >= 2){
				return 3;
			}
			if(connectedSheepCount >= 1){
				return 2;
			}
			else{
				return 0;
			}
		}

		if(_sheeps.Count == 3){
			
			if(connectedSheepCount >= 3){
				return 3;
			}
			if(connectedSheepCount >= 2){
				return 2;
			}
			if(connectedSheepCount >= 1){
				return 1;
			}
			else{
				return 0;
			}
		}

		
		int disconnectedSheepCount = _sheeps.Count - connectedSheepCount;
		
		if(disconnectedSheepCount < 1){
			return 3;
		}
		if(disconnectedSheepCount < 2){
			return 2;
		}
		if(disconnectedSheepCount < 3){
			return 1;
		}
		
		return 0;

	}

	public void ConnectAllSheeps(){
		_sheeps.ForEach(s => s.setConnected(true));
	}

	/// <summary>
	/// These debug helpers place an item at a fixed cell. They register it the same way addItemAt
	/// does, but without a drag handle or a parent.
	/// </summary>
	void debugPlaceHub(){
		GameObject itemGoj = Instantiate(tiles[4],new Vector2(2*5.12f,4*5.12f), Quaternion.identity) as GameObject;
		Hub hub = itemGoj.GetComponent<Hub>();
		hub.init();
		gameObjectManager.addObject(new Vector2(2,4),hub);
		
		gameMap.addObjectAt(2,4,TileControl.Type.Hub);
		gameMap.done();
	}
	
	void debugPlaceWifi(){
		GameObject itemGoj = Instantiate(tiles[5],new Vector2(squareSize*7,squareSize*5), Quaternion.identity) as GameObject;
		Wifi wifi = itemGoj.GetComponent<Wifi>();
		wifi.init(7,5);
		gameObjectManager.addObject(new Vector2(7,5),wifi);
		
		gameMap.addObjectAt(7,5,TileControl.Type.WiFi);
		gameMap.done();
	}
	
	void debugPlaceWifi2(){
		GameObject itemGoj = Instantiate(tiles[5],new Vector2(squareSize*0,squareSize*5), Quaternion.identity) as GameObject;
		Wifi wifi = itemGoj.GetComponent<Wifi>();
		wifi.init(0,5);
		gameObjectManager.addObject(new Vector2(0,5),wifi);
		
		gameMap.addObjectAt(0,5,TileControl.Type.WiFi);
		gameMap.done();
	}
	
	/// <summary>
	/// Places a hub, WiFi or sheep at grid cell (x, y) and world position pos, registers it with
	/// gameObjectManager and gameMap, and reruns gameMap.done(). Any other type creates nothing.
	/// The virus flag picks the antivirus hub or the virus sheep prefab.
	/// </summary>
	public void addItemAt(int x, int y, TileControl.Type itemType, Vector2 pos, bool virus = false)
	{

		GameObject itemGoj = null;
		if(itemType == TileControl.Type.Hub)
		{
			//virus
			if(!virus){
				itemGoj = Instantiate(tiles[4],pos, Quaternion.identity) as GameObject;
			}
			else{
				itemGoj = Instantiate(tiles[7],pos, Quaternion.identity) as GameObject;
			}
			// The drag handle is told its cell and which GUI element it belongs to, the antivirus
			// one or the plain hub one.
			LongDraggableGUIElement longDraggable = itemGoj.GetComponent<LongDraggableGUIElement>();
			longDraggable.x = x;
			longDraggable.y = y;
			longDraggable.draggableGui = virus ? antivirusGuiElement : hubGuiElement;

			Hub hub = itemGoj.GetComponent<Hub>();
			hub.init();
			hub.antiVirus = virus;
			gameObjectManager.addObject(new Vector2(x,y),hub);
			gameMap.addObjectAt(x,y,TileControl.Type.Hub);
			gameMap.done();
		}
		else if(itemType == TileControl.Type.WiFi)
		{
			itemGoj = Instantiate(tiles[5],pos, Quaternion.identity) as GameObject;
			LongDraggableGUIElement longDraggable = itemGoj.GetComponent<LongDraggableGUIElement>();
			longDraggable.x = x;
			longDraggable.y = y;
			longDraggable.draggableGui = wifiGuiElement;
			
			Wifi wifi = itemGoj.GetComponent<Wifi>();
			wifi.init(x,y);
			gameObjectManager.addObject(new Vector2(x,y),wifi);
			gameMap.addObjectAt(x,y,TileControl.Type.WiFi);
			gameMap.done();
		}
		else if(itemType == TileControl.Type.Sheep)
		{
			//virus
			if(!virus){
				itemGoj = Instantiate(tiles[1],pos, Quaternion.identity) as GameObject;
			}
			else{
				itemGoj = Instantiate(tiles[6],pos, Quaternion.identity) as GameObject;
			}
			Sheep sheep = itemGoj.GetComponent<Sheep>();
			sheep.virus = virus;
			sheep.init();
			gameObjectManager.addObject(new Vector2(x,y),sheep);
			gameMap.addObjectAt(x,y,TileControl.Type.Sheep);
			gameMap.done();
		}
		
		if(itemGoj != null){
			itemGoj.transform.parent = parentMap;
		}
	}

	/// <summary>
	/// There is no bounds check here, so a cell outside the grid throws IndexOutOfRangeException.
	/// </summary>
	public Vector3 GetGridTransform(int x, int y){
		return gridPos[x][y].position;
	}
}
