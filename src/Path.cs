using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A route found by A* search. It enumerates its nodes from the destination back to the start.
/// </summary>
public class Path : IEnumerable<MapNode> {
	private MapNode lastStep;
	private Path previousSteps;
	private double totalCost;

	private Path(MapNode lastStep, Path previousSteps, double totalCost){
		this.lastStep = lastStep;
		this.previousSteps = previousSteps;
		this.totalCost = totalCost;
	}

	/// <summary>
	/// Returns null when the destination can't be reached from start.
	/// </summary>
	public static Path FindPath(MapNode start, MapNode destination, Func<MapNode, MapNode, double> distance, Func<MapNode, MapNode, double> estimate){
		HashSet<MapNode> closed = new HashSet<MapNode>();
		PriorityQueue<Path, double> queue = new PriorityQueue<Path, double>();
		queue.Enqueue(new Path(start, null, 0), 0);

		while(queue.Count > 0){
			Path path = queue.Dequeue();
			if(closed.Contains(path.lastStep)){
				continue;
			}
			if(path.lastStep == destination){
				return path;
			}
			closed.Add(path.lastStep);

			foreach(MapNode node in path.lastStep.Neighbours){
				Path next = new Path(node, path, path.totalCost + distance(path.lastStep, node));
				queue.Enqueue(next, next.totalCost + estimate(node, destination));
			}
		}
		return null;
	}

	public IEnumerator<MapNode> GetEnumerator(){
		for(Path p = this; p != null; p = p.previousSteps){
			yield return p.lastStep;
		}
	}

	IEnumerator IEnumerable.GetEnumerator(){
		return GetEnumerator();
	}
}
