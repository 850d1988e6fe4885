using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Records each drag as a list of Line entries, one per tile entered, tagged with the drag number
/// kelioID.
/// </summary>
public class MouseArray : MonoBehaviour {
	public bool holding;
	private bool selecting = true;
	private bool isFirst = true;
	public Transform t1;
	public Transform t2;
	public Transform lastPos2;
	public Transform lastPos1;
	public Transform lastPos3;
	private bool oneTime = true;
	public bool canDraw;
	public bool canDraw2;
	private TileControl t;
	private bool back;
	public int lastId;
	public Transform first;
	public Transform last;
	public int kelioID;
	private List<Line> kelias;
	private Transform trans;
	// Use this for initialization
	void Start () {
		lastPos2 = t2;
		lastPos1 = t1;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			// A fresh list per press; Update must see the press before the hold, or kelias is
			// still null.
			kelias = new List<Line> ();
			print ("list created");
		}
		if (Input.GetMouseButton (0)) {
			holding = true;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, 1000)) {
				trans = hit.collider.transform;
				t = trans.GetComponent<TileControl> ();
				// Moving back onto the tile before last flips the selection of the tile being
				// left.
				if (lastPos2 == trans) {
					if(trans.gameObject.GetComponent<TileControl>().selected){
						lastPos1.gameObject.GetComponent<TileControl>().selected=false;
						back = true;
					}
					if(!trans.gameObject.GetComponent<TileControl>().selected){
						lastPos1.gameObject.GetComponent<TileControl>().selected=true;
					}
					print ("bam");
					
				}
				
				if (lastPos1 != trans) {
					lastPos2=lastPos1;
					lastPos1=trans;
					lastId = t.id;
					t.selected=true;
					// The first tile of each drag is flagged as start; release resets isFirst.
					if(!isFirst){
						kelias.Add(new Line(t.x, t.y, kelioID, t.transform, false, false));
					}
					if(isFirst){
						kelias.Add(new Line (t.x, t.y, kelioID, t.transform, true, false));
						isFirst=false;
					}
				}
			}
			
		}

		if(Input.GetMouseButtonUp(0)){
			holding=false;
			lastPos1=t1;
			lastPos2=t2;
			lastPos3=t2;
			isFirst=true;
			// Marks the last tile this drag entered as its end, replacing its entry with an
			// identical one flagged as end; a drag that entered no tile has nothing to mark.
			if(kelias.Count > 0){
				trans.gameObject.GetComponent<TileControl>().end=true;
				kelias.RemoveAt(kelias.Count-1);
				kelias.Insert(kelias.Count,new Line(t.x, t.y, kelioID, t.transform, false, true));
			}
			foreach(Line tr in kelias){
				print ("ID: "+tr.id+"  "+tr.x+" "+tr.y+" is First: "+tr.start+" is End :"+tr.end);
			}
			kelioID++;
		}
	
	}
}
