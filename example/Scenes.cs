// The example's scenes, built in code as the Unity editor would have saved them: objects, prefabs
// and inspector values. Menu is first (index 0).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>One board cell in world units (LevelManager.squareSize).</summary>
	public const float Cell = 5.12f;
	/// <summary>Widgets further than this above or below the camera are off screen.</summary>
	public const float ScreenHalfHeight = 600;

	/// <summary>
	/// Each scene is registered by name before any load. Menu then loads, and one frame runs before
	/// Program reads the first command.
	/// </summary>
	public static void Start()
	{
		Player.RegisterScene("Menu", Menu);
		Player.RegisterScene("APILevels", APILevels);
		Player.RegisterScene("Load", Load);
		Player.RegisterScene("Game", Game);
		Player.LoadScene("Menu");
		Player.Frame();
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent, or are
	/// world coordinates when parent is null. Screen and Board skip an inactive object until it is
	/// activated.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Makes a child at its parent's origin. Board draws only one-character names from its set, so
	/// names such as fur or range never reach the board.
	/// </summary>
	static Uni2DSprite Sprite(string name, Transform parent, bool active = true, float z = 0)
	{
		return Obj(name, parent, 0, 0, z, active).AddComponent<Uni2DSprite>();
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The collider is size across and 1 deep; Find and Click rely on it.
	/// </summary>
	static Collider Box(GameObject go, float size)
	{
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(size, size, 1);
		return c;
	}

	static void Camera()
	{
		Obj("Main Camera", null, 0, 0, -10).AddComponent<UnityEngine.Camera>();
	}

	static void Game()
	{
		Camera();
		// Commands.Screen draws the board from the first LevelManager in the scene, which here is
		// the one on this object.
		Transform board = Obj("Board").transform;
		GameObject managers = Obj("LevelManager");
		managers.AddComponent<LevelController>();
		LevelManager level = managers.AddComponent<LevelManager>();
		GameObjectManager objects = managers.AddComponent<GameObjectManager>();
		Map map = managers.AddComponent<Map>();
		WireManager wires = managers.AddComponent<WireManager>();
		ObjectPool pool = managers.AddComponent<ObjectPool>();
		InputControl input = managers.AddComponent<InputControl>();
		AudioSource dragSound = Obj("wire drag sound").AddComponent<AudioSource>();
		dragSound.clip = Clip("wire drag");

		level.InputControl = input;
		level.gameObjectManager = objects;
		// Commands uses the same Cell: "press 2 1" points at world (10.24, 5.12), and Board maps a
		// position back by dividing by Cell and rounding.
		level.squareSize = Cell;
		level.spawner = Obj("spawner").transform;
		level.parentMap = board;
		level.gameMap = map;
		level.wireDragSound = dragSound;
		level.level = Resources.Load<TextAsset>("Levels/001");
		// The first six entries follow TileControl.Type's order: the plain tile for None, then
		// sheep, internet, wall, hub and router. The virus sheep and antivirus hub come after
		// them.
		level.tiles = new[] { TilePrefab(), SheepPrefab(false), Piece<Internet>("internet", "I"), Piece<Collider>("wall", "#"),
			HubPrefab(false), WifiPrefab(), SheepPrefab(true), HubPrefab(true) };
		// Board prints one line for each toolbar item, in this order: hub, wifi, antivirus.
		level.hubGuiElement = ToolbarItem("hub", ITEM_SELECTED.HUB, 0, level, input);
		level.wifiGuiElement = ToolbarItem("wifi", ITEM_SELECTED.WIFI, 2, level, input);
		level.antivirusGuiElement = ToolbarItem("antivirus", ITEM_SELECTED.ANTIVIRUS, 4, level, input);

		wires.wirePool = pool;
		wires.gameMap = map;
		wires.squareSize = Cell;
		wires.wireDragSource = dragSound;
		wires.wireDelete = Clip("wire delete");
		wires.parentMap = board;
		wires.levelManager = level;
		// The pool gets the wire prefab and the same Board transform that level and wires use as
		// parentMap.
		pool.poolObject = WirePrefab();
		pool.attachTo = board;

		input.gameMap = map;
		input.levelManager = level;
		input.placeTool = Clip("place tool");
		input.removeWireSound = Clip("remove wire");
		input.toolGrabSound = Clip("tool grab");
		input.plugInSound = Clip("plug in");
		input.wireDragSound = dragSound;
		input.inputIndicator = Obj("input indicator");
		input.dragMarker = Obj("drag marker");
		input.dragMarker.AddComponent<Renderer>();
		input.wifiMarker = Obj("wifi marker");
		GamePanels(input, level);
	}

	static GameObject TilePrefab()
	{
		GameObject tile = Obj("tile");
		tile.AddComponent<TileControl>();
		// A full-cell box. Its "." sprite sits at z 0, behind wire parts at -0.5, so a wired cell
		// shows the wire; on equal z, Board keeps the later object.
		Box(tile, Cell);
		Sprite(".", tile.transform);
		return Player.MakePrefab(tile);
	}

	/// <summary>A prefab with one component and one sprite; the wall's component is only a placeholder.</summary>
	static GameObject Piece<T>(string name, string sprite) where T : Component
	{
		GameObject go = Obj(name);
		// A wall gets no component at all; Collider serves only as the type argument.
		if (typeof(T) != typeof(Collider)) go.AddComponent<T>();
		Sprite(sprite, go.transform);
		return Player.MakePrefab(go);
	}

	static GameObject SheepPrefab(bool virus)
	{
		GameObject go = Obj(virus ? "virus sheep" : "sheep");
		Sheep sheep = go.AddComponent<Sheep>();
		// Lower case is the idle look and upper case the connected one. Only the first idle sprite
		// starts active, so a new sheep prints s, or v for a virus sheep.
		string off = virus ? "v" : "s", on = virus ? "V" : "S";
		sheep.virus = virus;
		sheep.sheepFur = Sprite("fur", go.transform);
		sheep.sheepInactive = new[] { Sprite(off, go.transform), Sprite(off, go.transform, false) };
		sheep.sheepActive = new[] { Sprite(on, go.transform, false), Sprite(on, go.transform, false) };
		sheep.activeSheepColor = new Color(1, 1, 1);
		sheep.inactiveSheepColor = new Color(0.6f, 0.6f, 0.6f);
		sheep.minAnimRandInactive = 1;
		sheep.maxAnimRandInactive = 3;
		sheep.minAnimRandActive = 1;
		sheep.maxAnimRandActive = 3;
		sheep.earShakeDur = 1;
		sheep.earAnimLast = 0.25f;
		sheep.blinkAnimLast = 0.5f;
		sheep.connectSound = Clip("connect");
		sheep.disconnectSound = Clip("disconnect");
		return Player.MakePrefab(go);
	}

	static GameObject HubPrefab(bool antiVirus)
	{
		GameObject go = Obj(antiVirus ? "antivirus hub" : "hub");
		Hub hub = go.AddComponent<Hub>();
		string c = antiVirus ? "a" : "h";
		// The idle hub shows h, or a for the antivirus hub; the upper-case lit sprite starts
		// inactive.
		hub.hubs = new[] { Sprite(c, go.transform).gameObject, Sprite(c.ToUpper(), go.transform, false).gameObject };
		go.AddComponent<LongDraggableGUIElement>();
		return Player.MakePrefab(go);
	}

	static GameObject WifiPrefab()
	{
		GameObject go = Obj("router");
		Wifi wifi = go.AddComponent<Wifi>();
		wifi.routers = new[] { Sprite("w", go.transform).gameObject, Sprite("W", go.transform, false).gameObject };
		wifi.wifiRange = new[] { Sprite("range", go.transform, false).gameObject };
		go.AddComponent<LongDraggableGUIElement>();
		return Player.MakePrefab(go);
	}

	/// <summary>Fifteen SingleWire children in Wire.WireType order, each with its unlit and lit sprite, in front of the tile.</summary>
	static GameObject WirePrefab()
	{
		GameObject go = Obj("wire");
		Wire wire = go.AddComponent<Wire>();
		wire.wireObjects = new SingleWire[15];
		for (int i = 0; i < 15; i++)
		{
			// Each part is named after the WireType with index i and starts inactive at z -0.5.
			// Its unlit sprite is active inside it, so activating the part shows the character at
			// index i of Unlit.
			GameObject part = Obj(((Wire.WireType)i).ToString(), go.transform, 0, 0, -0.5f, false);
			SingleWire single = part.AddComponent<SingleWire>();
			single.wires = new[] { Sprite(Commands.Unlit[i].ToString(), part.transform).gameObject,
				Sprite(Commands.Lit[i].ToString(), part.transform, false).gameObject };
			wire.wireObjects[i] = single;
		}
		return Player.MakePrefab(go);
	}

	/// <summary>A toolbar button below the board, with five count dots and the sprite that follows a drag.</summary>
	static DraggableGUIElement ToolbarItem(string name, ITEM_SELECTED type, int x, LevelManager level, InputControl input)
	{
		GameObject go = Obj(name, null, x * Cell, -2 * Cell, -1);
		DraggableGUIElement item = go.AddComponent<DraggableGUIElement>();
		item.type = type;
		item.manager = level;
		item.InputControl = input;
		item.ElementSprite = go.AddComponent<Uni2DSprite>();
		// Board prints hidden when renderer.enabled is false, so the item needs a Renderer.
		go.AddComponent<Renderer>();
		Box(go, Cell);
		item.dots = new List<GameObject>();
		// Adds five inactive dots. Board prints the index of the first active dot plus one: 0 when
		// none is active, 3 when dot 3 is the first active one.
		for (int i = 1; i <= 5; i++) item.dots.Add(Obj("dot " + i, go.transform, 0, -Cell / 2, 0, false));
		GameObject dragged = Obj("dragged " + name);
		dragged.AddComponent<FollowMouse>();
		item.prefab = Player.MakePrefab(dragged);
		return item;
	}

}
