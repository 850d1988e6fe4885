using System.Collections.Generic;

/// <summary>
/// One cell of the Map graph. A new node is accessible unless it is a wall.
/// </summary>
public class MapNode : IHasNeighbours<MapNode> {

	/// <summary>
	/// The first six values match TileControl.Type in the same order.
	/// </summary>
	public enum ObjectTypes {
		None,
		Sheep,
		Internet,
		Wall,
		Hub,
		WiFi,
		Wire,
		OutOfBounds
	}

	private int x, y;
	private ObjectTypes type;
	private bool accessible;
	private MapNode[] neighbours = new MapNode[0];

	public MapNode(int x, int y, ObjectTypes type){
		this.x = x;
		this.y = y;
		this.type = type;
		accessible = type != ObjectTypes.Wall;
	}

	public int getX(){
		return x;
	}

	public int getY(){
		return y;
	}

	public ObjectTypes getType(){
		return type;
	}

	public void setType(ObjectTypes type){
		this.type = type;
	}

	public bool getAccess(){
		return accessible;
	}

	public void setAccessible(bool access){
		accessible = access;
	}

	/// <summary>
	/// Replaces the list, since Map.done() runs again after every placement.
	/// </summary>
	public void addNeighbours(MapNode[] nodes){
		neighbours = nodes;
	}

	public IEnumerable<MapNode> Neighbours {
		get { return neighbours; }
	}
}
