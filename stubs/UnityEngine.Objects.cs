// Stand-in for the Unity engine's object model (UnityEngine namespace): objects, game objects,
// components, transforms, behaviours, coroutines, Instantiate and Destroy, with only the members
// the game calls. The frame loop that drives them is in UnityEngine.Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool kept;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Casts to GameObject, so a component throws InvalidCastException; Unity clones its game
		/// object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) { return Cloner.Clone((GameObject)original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation is ignored; Unity applies it to the clone.
			return Cloner.Clone((GameObject)original, position);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Player.objects.Where(g => g.inScene && g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) { if (o) Player.toDestroy.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			Component c = o as Component;
			GameObject go = c != null ? c.gameObject : o as GameObject;
			// Marks the root of any object's hierarchy; Unity only honours this for root objects
			// and warns otherwise.
			if (go != null) go.transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab, awake;
		public bool activeSelf { get; internal set; } = true;
		public string tag = "Untagged";
		public override string name { get; set; }

		public GameObject() : this("GameObject") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Player.objects.Add(this);
			if (!Player.building) Player.Wake(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>False for prefabs and destroyed objects: they get no messages and no hits.</summary>
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.prefab; } }

		/// <summary>
		/// Deactivating stops the hierarchy's coroutines but sends no OnDisable, which Unity does
		/// send.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was == activeInHierarchy || !inScene || Player.building) return;
			if (value) Player.Wake(this);
			else foreach (GameObject go in transform.Hierarchy())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) b.StopAllCoroutines();
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T));
			c.gameObject = this;
			components.Add(c);
			if (awake && activeInHierarchy) Player.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (!Player.Send(this, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Unmatched tags give null; Unity throws for a tag not defined in its tag settings.
			return Player.objects.FirstOrDefault(g => g.tag == tag && g.inScene && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	/// <summary>Position only follows the parent's position: scale and rotation are kept but not applied.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;
		public Quaternion rotation = Quaternion.identity;
		[NonSerialized] Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>Setting it keeps the world position, and joins the prefab or scene of the new parent.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return gameObject;
			foreach (Transform c in children.ToList())
				foreach (GameObject g in c.Hierarchy()) yield return g;
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			// Turning a behaviour off sends no OnDisable here; Unity sends it.
			set
			{
				bool was = _enabled;
				_enabled = value;
				if (value && !was && gameObject != null && gameObject.awake && gameObject.activeInHierarchy)
					Player.Send(this, "OnEnable", null);
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	/// <summary>A box of the given size around the transform's position (x and y only).</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first camera on an active scene object, enabled or not, tagged or not; Unity's main
		/// needs an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Player.objects.Where(g => g.inScene && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		/// <summary>
		/// No projection: screen x and y become world x and y unchanged, and z is offset from the
		/// camera's z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1)); }
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>Holds the image's bytes as they came; there is no decoder.</summary>
	public class Texture2D : Object
	{
		internal byte[] data = new byte[0];
		public Texture2D(int width, int height) { }
		/// <summary>
		/// Accepts any bytes and returns true; Unity returns false when the bytes are not PNG or
		/// JPG data.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return true; }
		/// <summary>
		/// Gives back the loaded bytes as they are, whatever their format, rather than encoding a
		/// PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
	}

	public class AudioClip : Object
	{
	}

	/// <summary>There is no sound device: playing prints the clip's name and the listener volume.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		[NonSerialized] bool playing;
		/// <summary>
		/// Stays true after Play until Stop; in Unity it turns false when the clip ends.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; Player.Print("sound: " + (clip ? clip.name : "(none)") + " (volume " + AudioListener.volume + ")"); }
		/// <summary>
		/// volumeScale is ignored.
		/// </summary>
		public void PlayOneShot(AudioClip one, float volumeScale) { Player.Print("sound: " + one.name + " (volume " + AudioListener.volume + ")"); }
		public void Stop() { playing = false; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame
	{
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int yieldTick, yieldFrame;
		internal float resumeAt;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			coroutines.Add(c);
			Player.coroutines.Add(c);
			Player.Step(c);
			return c;
		}

		/// <summary>Stops that very enumerator; a fresh one stops nothing.</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.routine, routine))) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>
	/// Instantiate: copies the hierarchy and its components; public (and engine) fields are copied,
	/// references into the original's hierarchy point at the matching clones.
	/// </summary>
	static class Cloner
	{
		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = Player.building;
			Player.building = true;
			GameObject clone = CopyTree(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			clone.transform.position = position ?? original.transform.position;
			Player.building = wasBuilding;
			if (!wasBuilding) Player.Wake(clone);
			return clone;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component c in original.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			go.transform.parent = parent;
			foreach (Transform child in original.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of game types are skipped even with SerializeField, which
					// Unity's Instantiate copies.
					if (f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && !engine)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) return map.TryGetValue(o, out Object c) ? c : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !value.GetType().FullName.StartsWith("System"))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
