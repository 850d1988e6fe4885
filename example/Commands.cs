// The example's commands: they feed the pointer, run frames and print the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Commands
{
	/// <summary>Board characters by Wire.WireType index, unlit then lit.</summary>
	public const string Unlit = "╷╶┌╵│└╴┐─┘┤├┴┬┼", Lit = "╻╺┏╹┃┗╸┓━┛┫┣┻┳╋";
	const string BoardCharacters = ".#IsSvVhHaAwW" + Unlit + Lit;

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string[] rest = words.Skip(1).ToArray();
		switch (words[0])
		{
			case "press": Player.SetPointer(Point(rest)); Player.SetButton(true); Player.Frame(); break;
			case "move": Player.SetPointer(Point(rest)); Player.Frame(); break;
			case "release": Player.SetButton(false); Player.Frame(); break;
			case "drag":
				Run("press " + rest[0] + " " + rest[1]);
				for (int i = 2; i + 1 < rest.Length; i += 2) Run("move " + rest[i] + " " + rest[i + 1]);
				Run("release");
				break;
			case "click": Click(string.Join(" ", rest)); Player.Frame(); break;
			case "wait": Player.Run(float.Parse(rest[0], CultureInfo.InvariantCulture)); break;
			case "scene": Player.LoadScene(rest[0]); Player.Frame(); break;
			case "show": Player.Print(Screen()); break;
			default: Player.Print("unknown command: " + line); break;
		}
	}

	/// <summary>The active object of that name, else the one that takes the pointer under a label that starts with it.</summary>
	static GameObject Find(string name)
	{
		GameObject[] live = Player.SceneObjects.Where(g => g.activeInHierarchy).ToArray();
		GameObject found = live.FirstOrDefault(g => g.name == name);
		for (GameObject g = live.FirstOrDefault(l => l.GetComponent<UILabel>() != null && l.GetComponent<UILabel>().text.StartsWith(name)); found == null && g != null;
			g = g.transform.parent == null ? null : g.transform.parent.gameObject)
			if (g.GetComponent<Collider>() != null) found = g;
		return found;
	}

	/// <summary>A board cell "X Y" (counted from the bottom left) or a named object's position.</summary>
	static Vector3 Point(string[] args)
	{
		int x, y;
		if (args.Length == 2 && int.TryParse(args[0], out x) && int.TryParse(args[1], out y)) return new Vector3(x * Scenes.Cell, y * Scenes.Cell, 0);
		GameObject go = Find(string.Join(" ", args));
		if (go == null) { Player.Print("no object named " + args[0]); return new Vector3(-1000, -1000, 0); }
		return go.transform.position;
	}

	/// <summary>What the UI toolkit does on a click: OnClick to the object, unless its collider is off.</summary>
	static void Click(string name)
	{
		GameObject go = Find(name);
		if (go == null) { Player.Print("no object named " + name); return; }
		Collider c = go.GetComponent<Collider>();
		if (c == null || c.enabled) go.SendMessage("OnClick");
	}

	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		// Widgets print in scene order while on screen; a tweened panel also prints where it is.
		LevelManager level = Player.SceneObjects.Select(g => g.GetComponent<LevelManager>()).FirstOrDefault(l => l != null);
		if (level != null) Board(level, screen);
		foreach (GameObject g in Player.SceneObjects.Where(g => g.activeInHierarchy))
		{
			TweenPosition tween = g.GetComponent<TweenPosition>();
			if (tween != null) screen.AppendLine(g.name + " at " + Math.Round(g.transform.localPosition.y));
			if (Math.Abs(g.transform.position.y) > Scenes.ScreenHalfHeight) continue;
			UILabel label = g.GetComponent<UILabel>();
			UISprite sprite = g.GetComponent<UISprite>();
			TextMesh mesh = g.GetComponent<TextMesh>();
			if (label != null && label.enabled && label.color.a > 0 && label.text != "") screen.AppendLine(label.text);
			if (sprite != null && sprite.enabled && sprite.color.a > 0) screen.AppendLine("[" + sprite.spriteName + "]");
			if (mesh != null && mesh.text != "") screen.AppendLine(mesh.text);
		}
		return screen.ToString().TrimEnd('\n');
	}

	/// <summary>The top row first; each cell shows the visible sprite in front (smallest z).</summary>
	static void Board(LevelManager level, StringBuilder screen)
	{
		char[,] cells = new char[level.width, level.height];
		float[,] depth = new float[level.width, level.height];
		foreach (GameObject g in Player.SceneObjects)
		{
			if (g.name.Length != 1 || BoardCharacters.IndexOf(g.name[0]) < 0 || !g.activeInHierarchy) continue;
			Vector3 p = g.transform.position;
			int x = (int)Math.Round(p.x / Scenes.Cell), y = (int)Math.Round(p.y / Scenes.Cell);
			if (x < 0 || y < 0 || x >= level.width || y >= level.height) continue;
			if (cells[x, y] == 0 || p.z <= depth[x, y]) { cells[x, y] = g.name[0]; depth[x, y] = p.z; }
		}
		for (int y = level.height - 1; y >= 0; y--)
		{
			for (int x = 0; x < level.width; x++) screen.Append(cells[x, y] == 0 ? ' ' : cells[x, y]);
			screen.AppendLine();
		}
		foreach (DraggableGUIElement item in new[] { level.hubGuiElement, level.wifiGuiElement, level.antivirusGuiElement })
		{
			int shown = item.dots.FindIndex(d => d.activeSelf) + 1;
			screen.AppendLine(item.name + " " + (item.renderer.enabled ? shown.ToString() : "hidden"));
		}
	}
}
