using UnityEngine;
using System;
using System.Collections.Generic;

public class Map : MonoBehaviour {
	private MapNode[,] mapNodes;
	public Map(){
		
	}
	/// <summary>
	/// Allocates an empty grid; every cell must then be filled by addObjectAt before done() runs,
	/// since done() reads each cell's type.
	/// </summary>
	public void initMap(int w, int h){
		mapNodes = new MapNode[w,h];
	}
	public void addObjectAt(int x, int y, TileControl.Type tile){
		// The tile type is cast straight to ObjectTypes, so the two enums must keep matching
		// numeric values.
		mapNodes[x,y] = new MapNode(x,y,(MapNode.ObjectTypes)tile);
	}
	//After the level is loaded, each node will get a list of neighbours
	public void done(){
		for (int i = 0; i < mapNodes.GetLength(0); i++) {
			for (int j = 0; j < mapNodes.GetLength(1); j++) {
				if (mapNodes [i, j].getType () != MapNode.ObjectTypes.Wall) {
					mapNodes [i, j].addNeighbours (getNeighbours (mapNodes [i, j]));
				}
				
			}
		}
	}
	//Every node has access to other nodes, but some are not reachable, like walls
	private MapNode[] getNeighbours(MapNode node){
		// Holds at most four orthogonal neighbours; diagonals are never linked. The bounds test in
		// each check runs first so a border cell never indexes outside the array.
		int x = node.getX ();
		int y = node.getY ();
		int[] neighX = new int[4];
		int[] neighY = new int[4];
		int count = 0;
		//Check left side
		//Check if it's within the map and if the node is accessible
		if(x-1>=0 &&  mapNodes [x - 1, y].getType () != MapNode.ObjectTypes.Wall){
			neighX [count] = x - 1;
			neighY [count] = y;
			count++;
		}
		//Check right side
		if (x + 1 < mapNodes.GetLength (0) && mapNodes [x + 1, y].getType () != MapNode.ObjectTypes.Wall) {
			neighX [count] = x + 1;
			neighY [count] = y;
			count++;
		}
		//Continue as before, but with Y axis
		if(y-1>=0 &&  mapNodes [x, y-1].getType () != MapNode.ObjectTypes.Wall){
			neighX [count] = x;
			neighY [count] = y-1;
			count++;
		}
		if(y+1<mapNodes.GetLength(1) &&  mapNodes [x , y+1].getType () != MapNode.ObjectTypes.Wall){
			neighX [count] = x;
			neighY [count] = y+1;
			count++;
		}
		// Sized to the real count, so a corner cell with one wall beside it gets a one-element
		// array.
		MapNode[] neigh = new MapNode[count];
		for (int i = 0; i < count; i++) {
			neigh [i] = mapNodes [neighX [i], neighY [i]];
		}
		return neigh;
	}
	public MapNode.ObjectTypes getObjectAt(int x, int y){
		// Out-of-range coordinates give OutOfBounds instead of throwing, so callers can probe past
		// the edges.
		if (x < 0 || y < 0 || x >= mapNodes.GetLength (0) || y >= mapNodes.GetLength (1)) {
			return MapNode.ObjectTypes.OutOfBounds;
		}
		return mapNodes [x, y].getType();
	}
	public void addObjectAt(int x, int y, MapNode.ObjectTypes gameObject){
		if (x < 0 || y < 0 || x >= mapNodes.GetLength (0) || y >= mapNodes.GetLength (1)) {
			return;
		}
		mapNodes [x, y].setType (gameObject);
		// Walls and wires both block movement; other types keep whatever accessibility the node
		// already had.
		if (gameObject == MapNode.ObjectTypes.Wall || gameObject == MapNode.ObjectTypes.Wire) {
			mapNodes [x, y].setAccessible(false);
		}
	}
	/// <summary>
	/// No bounds check here, unlike addObjectAt, so coordinates must be inside the grid.
	/// </summary>
	public void clearAt(int x, int y){
		mapNodes [x, y].setType (MapNode.ObjectTypes.None);
		mapNodes [x, y].setAccessible (true);
	}
	/// <summary>
	/// Used both as step cost and as heuristic. A blocked end gives 1000, far above any real step,
	/// e.g. the neighbours (2,3) and (2,4) are 1 apart.
	/// </summary>
	public double distance(MapNode node0, MapNode node1){
		double dist;
		//If node is not accessible, set the distance to unreachable
		if (!node0.getAccess () || !node1.getAccess ()) {
			return 1000;
		}
		//Euclidean distance
		dist = Mathf.Sqrt (Mathf.Pow (node1.getX () - node0.getX (), 2) + Mathf.Pow (node1.getY () - node0.getY (), 2));
		return dist;
	}
	public MapNode[] getPathAsArray(int x0, int y0, int x1, int y1){
		//Class pathfinding is used to get a list of nodes from start to finish
		Path p = Path.FindPath (mapNodes [x0, y0], mapNodes [x1, y1], distance, distance);
		List<MapNode> forPath = new List<MapNode>();
		// When no route exists the enumeration throws a NullReferenceException, and the result is
		// then an array holding a single null, which callers must check for.
		try {
			foreach (var node in p) {
				forPath.Add (node);
			}
		} catch (NullReferenceException){
			forPath.Add(null);
		}
		return forPath.ToArray(); 
	}

}
