using UnityEngine;

/// <summary>
/// One board tile: its grid cell, its place in spawn order and what stands on it.
/// </summary>
public class TileControl : MonoBehaviour {
	public int x, y, id;
	public bool selected, end;
	public Type koks;

	/// <summary>
	/// Map.addObjectAt casts this to MapNode.ObjectTypes, so the order must match.
	/// </summary>
	public enum Type {
		None,
		Sheep,
		Internet,
		Wall,
		Hub,
		WiFi
	}
}
