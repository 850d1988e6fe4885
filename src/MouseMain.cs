/*
 * While the left button is held, raycasts from the mouse each frame and toggles
 * TileControl.selected on each newly entered tile: unselected becomes selected, and selected
 * becomes unselected. lastPos1 to lastPos3 keep the last three distinct tiles, seeded from the
 * t1/t2 placeholders.
 */
using UnityEngine;

public class MouseMain : MonoBehaviour {
	public bool holding;
	private bool selecting = true;
	public Transform t1;
	public Transform t2;
	public Transform lastPos2;
	public Transform lastPos1;
	public Transform lastPos3;
	private bool firstCube;
	private TileControl t;
	private bool back;
	private Transform trans;
	// Use this for initialization
	void Start () {
		lastPos2 = t2;
		lastPos1 = t1;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton (0)) {
			holding = true;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, 1000)) {
				trans = hit.collider.transform;
				// Returning to lastPos2 unselects the tile just left if the returned-to tile is
				// selected, and sets back so that the next unselected tile entered also reselects
				// lastPos1.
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
								print ("assigned");
								lastPos1 = trans;
							} else {
								lastPos1.gameObject.GetComponent<TileControl>().selected = true;
								t.selected = true;
								lastPos3 = lastPos2;
								lastPos2 = lastPos1;
								print ("assigned");
								lastPos1 = trans;
								back = false;
							}
							
						}
					else{
						t.selected=false;
						lastPos3 = lastPos2;
						lastPos2 = lastPos1;
						print ("assigned");
						lastPos1 = trans;
					}
					
				}
			}
			
		}

		// Release only changes holding and firstCube, so lastPos1 to lastPos3 carry over into the
		// next drag.
		if(Input.GetMouseButtonUp(0)){
			holding=false;
			firstCube=true;

		}
		
	}
}
