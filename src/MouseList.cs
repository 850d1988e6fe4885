/*
 * Selects tiles while the left button is held by raycasting from the mouse each frame and changing
 * the selected and end flags on the hit TileControl. lastPos1 to lastPos3 hold the latest distinct
 * tiles and start at the t1/t2 placeholders. At first only the cursor's tile is recorded. Moving
 * onto a second tile marks the first as end, flips its selection and turns on canDraw, after which
 * entered tiles get selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseList : MonoBehaviour {
	public bool holding;
	private bool selecting = true;
	private bool oneTime = true;
	public Transform t1;
	public Transform t2;
	public Transform lastPos2;
	public Transform lastPos1;
	public Transform lastPos3;
	public bool canDraw;
	public bool canDraw2;
	private TileControl t;
	private bool back;
	private List<Line> tiles;
	private GameObject tileArr;
	private Transform trans;
	// Use this for initialization
	void Start () {
		lastPos2 = t2;
		lastPos1 = t1;
		
	}
	
	// Update is called once per frame
	void Update () {
		// trans is cleared so a press that never hits a collider marks no tile as end on release.
		if (Input.GetMouseButtonDown (0)) {
			tiles = new List<Line>();
			trans = null;
		}
		if (Input.GetMouseButton (0)) {
			holding = true;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, 1000)) {
				trans = hit.collider.transform;
				if (canDraw) {
					trans = hit.collider.transform;
					// When the cursor returns to the tile before the last one, the last tile is
					// unselected if the returned-to tile is selected, and selected otherwise.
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
						
						t = (TileControl)hit.collider.GetComponent (typeof(TileControl));
						if (!t.selected) {
							if (!back) {
								t.selected = true;
								lastPos3 = lastPos2;
								lastPos2 = lastPos1;
								print ("tru");
								lastPos1 = trans;
							} else {
								trans.gameObject.GetComponent<TileControl>().selected = true;
								t.selected = true;
								lastPos3 = lastPos2;
								lastPos2 = lastPos1;
								print ("back");
								lastPos1 = trans;
								back = false;
							}
							
						}
						
						// An end tile is left unselected on entry, even if it was selected just
						// above.
						if (t.selected && t.end) {
							t.selected = false;
							lastPos3 = lastPos2;
							lastPos2 = lastPos1;
							print ("assigned");
							lastPos1 = trans;
						}
						
					}
				}
				// Runs only until the first tile change of a press, because oneTime is set back to
				// true only on release.
				if(oneTime){
				if (canDraw2) {
					if (lastPos1 != trans) {
						lastPos1.gameObject.GetComponent<TileControl>().end=true;
						print("Assss");
						if(lastPos1.gameObject.GetComponent<TileControl>().selected){
							lastPos1.gameObject.GetComponent<TileControl>().selected=false;
						}
						else{
							lastPos1.gameObject.GetComponent<TileControl>().selected=true;
							
						}
						if(trans.gameObject.GetComponent<TileControl>().selected){
							trans.gameObject.GetComponent<TileControl>().selected=true;
						}
						else{
							trans.gameObject.GetComponent<TileControl>().selected=false;
						}
						canDraw=true;
						oneTime=false;
					}
				}
				// Example: first hit tile A becomes lastPos1 and arms canDraw2, so the next
				// different tile B runs the block above.
				if(!canDraw)
				if (lastPos1 != trans) {
					lastPos1 = trans;
					canDraw2 = true;
					
				}
				}
			}
			
		}

		// Resets the whole drag state, and marks the last tile this press hit as an end.
		if(Input.GetMouseButtonUp(0)){
			holding=false;
			canDraw2 = false;
			canDraw=false;
			lastPos1=t1;
			lastPos2=t2;
			lastPos3=t2;
			oneTime=true;
			if(trans != null){
				trans.gameObject.GetComponent<TileControl>().end=true;
			}

		}
		
	}
}
