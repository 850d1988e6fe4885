// Stand-in for the Unity player (UnityEngine namespace): the frame loop that sends the engine's
// messages and runs coroutines, scenes, pointer input and hits, time, logging, storage
// (PlayerPrefs, Resources) and the devices that don't exist here, which print what they would do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>What a Unity player does between frames; the example drives it.</summary>
	public static class Player
	{
		public static TextWriter Out = Console.Out;
		public const float FrameTime = 0.02f;
		public static string SceneName { get; private set; }
		static List<string> order = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static bool building;
		internal static int frame, tick;
		static string pendingScene;
		static GameObject mouseTarget;
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static void Print(string line) { Out.WriteLine(line); }

		/// <summary>Forgets every object, scene, coroutine and cached preference, and restarts time.</summary>
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); toDestroy.Clear(); order.Clear(); scenes.Clear();
			pendingScene = null; mouseTarget = null; frame = 0; tick = 0;
			Time.time = 0; Random.source = new System.Random(1);
			Input.button = Input.down = Input.up = false;
			PlayerPrefs.values = null;
			AudioListener.volume = 1;
		}

		/// <summary>Scenes are indexed in the order they are registered (the build order).</summary>
		public static void RegisterScene(string name, Action build)
		{
			order.Add(name);
			scenes[name] = build;
		}

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => g.inScene).ToList(); } }

		/// <summary>Takes a built object and its children out of the scene: it is a prefab from then on.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		public static void SetPointer(Vector3 position) { Input.mousePosition = position; }

		/// <summary>The change shows in the next frame's Input.GetMouseButtonDown/Up.</summary>
		public static void SetButton(bool pressed)
		{
			if (pressed != Input.button) { Input.down = pressed; Input.up = !pressed; }
			Input.button = pressed;
		}

		internal static void RequestScene(string name) { pendingScene = name; }
		internal static void RequestScene(int index) { pendingScene = order[index]; }

		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToList())
				if (!g.transform.root.gameObject.kept) Remove(g);
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			SceneName = name;
			mouseTarget = null;
			foreach (GameObject g in objects.ToList())
				if (g.transform.parent == null && !g.awake && g.inScene) Wake(g);
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>
		/// Start, OnMouseDown, OnMouseUp and Update are the only messages sent per frame; Unity's
		/// FixedUpdate and LateUpdate never run here.
		/// </summary>
		public static void Frame()
		{
			frame++;
			tick++;
			foreach (MonoBehaviour b in Live())
				if (!b.started) { b.started = true; Send(b, "Start", null); }
			if (Input.GetMouseButtonDown(0) && Camera.main != null)
			{
				RaycastHit hit;
				mouseTarget = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000) ? hit.collider.gameObject : null;
				if (mouseTarget) Send(mouseTarget, "OnMouseDown", null);
			}
			if (Input.GetMouseButtonUp(0) && mouseTarget)
			{
				Send(mouseTarget, "OnMouseUp", null);
				mouseTarget = null;
			}
			foreach (MonoBehaviour b in Live())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "Update", null);
			Resume(false);
			Resume(true);
			foreach (Object o in toDestroy.ToList()) Remove(o);
			toDestroy.Clear();
			coroutines.RemoveAll(c => c.done);
			Input.down = Input.up = false;
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
			Time.time = (float)(frame * (double)FrameTime);
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(g => g.inScene && g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>().Where(b => b.enabled)).ToList();
		}

		static void Resume(bool endOfFrame)
		{
			tick++;
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && !c.owner.destroyed && Ready(c, endOfFrame)) Step(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object current = c.routine.Current;
			if (current is WaitForEndOfFrame) return endOfFrame && c.yieldTick < tick;
			if (endOfFrame || c.yieldTick >= tick) return false;
			if (current is WaitForSeconds) return Time.time >= c.resumeAt;
			if (current is WWW) return ((WWW)current).isDone;
			if (current is Coroutine) return ((Coroutine)current).done;
			return c.yieldFrame < frame;
		}

		internal static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { c.done = true; return; }
			c.yieldTick = tick;
			c.yieldFrame = frame;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			if (wait != null) c.resumeAt = Time.time + wait.seconds;
		}

		/// <summary>
		/// Destroying sends no OnDestroy or OnDisable; Unity sends both.
		/// </summary>
		static void Remove(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (GameObject g in go.transform.Hierarchy().ToList())
				{
					g.destroyed = true;
					foreach (Component c in g.components) Remove(c);
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			o.destroyed = true;
			MonoBehaviour b = o as MonoBehaviour;
			if (b != null) b.StopAllCoroutines();
		}

		/// <summary>Awake and OnEnable for an object that comes into the scene (or becomes active again).</summary>
		internal static void Wake(GameObject root)
		{
			foreach (GameObject g in root.transform.Hierarchy().ToList())
			{
				if (!g.activeInHierarchy || !g.inScene) continue;
				bool first = !g.awake;
				g.awake = true;
				foreach (Component c in g.components.ToList()) Awaken(c, first);
			}
		}

		/// <summary>Awake (the first time only), then OnEnable if the behaviour is enabled.</summary>
		internal static void Awaken(Component c, bool first = true)
		{
			if (first) Send(c, "Awake", null);
			if (c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnEnable", null);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool found = false;
			foreach (Component c in go.components.ToList())
				found |= Send(c, name, value);
			return found;
		}

		/// <summary>Calls the method of that name, public or private; one returning IEnumerator runs as a coroutine.</summary>
		internal static bool Send(Component c, string name, object value)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.destroyed) return false;
			MethodInfo m = Find(c.GetType(), name, value != null) ?? Find(c.GetType(), name, value == null);
			if (m != null && value != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) return false;
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			try
			{
				IEnumerator routine = m.Invoke(c, args) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static MethodInfo Find(Type type, string name, bool withArgument)
		{
			var key = (type, name, withArgument);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (withArgument ? 1 : 0));
				methods[key] = m;
			}
			return m;
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		static void Report(Exception e)
		{
			Print("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Always 0.02 seconds; Unity's deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Player.FrameTime; } }
	}

	public static class Input
	{
		internal static bool button, down, up;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 exists; buttons 1 and 2, which Unity reports, always read false.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
	}

	public static class Physics
	{
		/// <summary>The nearest (smallest z) enabled collider of an active scene object whose box holds the ray's x and y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Collider best = null;
			foreach (GameObject g in Player.objects)
			{
				if (!g.inScene || !g.activeInHierarchy) continue;
				Collider c = g.GetComponent<Collider>();
				if (c == null || !c.enabled) continue;
				Vector3 p = g.transform.position;
				// Only the ray's origin x and y count: its direction and the distance argument are
				// ignored, unlike Unity's cast along the ray.
				if (Math.Abs(ray.origin.x - p.x) > c.size.x / 2 || Math.Abs(ray.origin.y - p.y) > c.size.y / 2) continue;
				if (best == null || p.z < best.transform.position.z) best = c;
			}
			if (best == null) return false;
			hit.collider = best;
			hit.point = new Vector3(ray.origin.x, ray.origin.y, best.transform.position.z);
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Print("log: " + message); }
		public static void LogWarning(object message) { Player.Print("warning: " + message); }
		public static void LogError(object message) { Player.Print("error: " + message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Player.Print("vibrate"); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "sheep-game");
		/// <summary>The user's local application data folder; a test may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; PlayerPrefs.values = null; }
		}
		/// <summary>
		/// Fixed at LinuxPlayer; Unity reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// An unregistered name makes the next Frame throw KeyNotFoundException after the scene's
		/// objects are already removed; Unity logs an error and keeps the current scene.
		/// </summary>
		public static void LoadLevel(string name) { Player.RequestScene(name); }
		/// <summary>
		/// An index past the registered scenes throws here at once; Unity logs an error instead.
		/// </summary>
		public static void LoadLevel(int index) { Player.RequestScene(index); }
		public static void OpenURL(string url) { Player.Print("open URL: " + url); }
	}

	/// <summary>Kept in a JSON file under Application.persistentDataPath; Save writes it.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;
		static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, object> all
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(file))
						foreach (var e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
							values[e.Key] = e.Value.ValueKind == JsonValueKind.Number ? e.Value.GetInt32() : (object)e.Value.GetString();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return all.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return all.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { all[key] = value; }
		public static void SetString(string key, string value) { all[key] = value; }
		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static void DeleteKey(string key) { all.Remove(key); }
		public static void DeleteAll() { all.Clear(); }
		/// <summary>
		/// Only this writes the file; Unity also saves on quit, but here Player.Reset or a new
		/// persistentDataPath drops unsaved values.
		/// </summary>
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(all)); }
	}

	/// <summary>Reads the game's Resources folder beside the program, whatever the file's extension.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			// Any type but TextAsset gives null, even when the file exists; Unity loads other
			// asset types too.
			if (found == null || typeof(T) != typeof(TextAsset)) return null;
			return (T)(Object)new TextAsset { name = Path.GetFileNameWithoutExtension(found), text = File.ReadAllText(found) };
		}
	}
}
