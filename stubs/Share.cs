// Stand-ins for the native share plug-in (SPShareUtility) and Android's Java bridge
// (AndroidJavaClass, AndroidJavaObject). No such apps exist here: every bool call answers false,
// so the game takes its web routes; every object call answers a new bridge object.
using System;
using UnityEngine;

public static class SPShareUtility
{
	public static void FacebookShare(string link) { Player.Print("share app: facebook " + link); }
	public static void TwitterShare(string message) { Player.Print("share app: twitter " + message); }
}

public class AndroidJavaObject : IDisposable
{
	readonly string className;
	public AndroidJavaObject(string className, params object[] args) { this.className = className; }

	static T Answer<T>(string className)
	{
		if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className);
		return default(T);
	}

	public void Call(string method, params object[] args) { }
	public T Call<T>(string method, params object[] args) { return Answer<T>(className); }
	public T CallStatic<T>(string method, params object[] args) { return Answer<T>(className); }
	public T GetStatic<T>(string field) { return Answer<T>(className); }
	public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
	public AndroidJavaClass(string className) : base(className) { }
}
