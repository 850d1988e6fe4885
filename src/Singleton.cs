using UnityEngine;

/// <summary>
/// The one T in the scene; when there is none, a new GameObject carrying a T is made.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			if(instance == null){
				instance = (T) FindObjectOfType(typeof(T));
			}
			if(instance == null){
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
