/*
 * A grid point with an id, a transform, and flags marking a first or last point. Sorting orders
 * Lines by id, and null sorts before any Line.
 */
using System;
using UnityEngine;

public class Line : IComparable<Line>{
	public int x = 0;
	public int y = 0;
	
	public int id = 0;
	
	public Transform ob;
	
	
	public bool start = false;
	public bool end = false;
	
	public Line(int X, int Y, int ID, Transform obj, bool isFirst, bool isEnd){
		x = X;
		y = Y;
		
		id = ID;
		
		ob = obj;
		
		start = isFirst;
		end = isEnd;
		
	}
	
	public int CompareTo(Line other)
	{
		if (other == null) {
			return 1;
		}    
	
		return this.id.CompareTo(other.id);
	}
}
