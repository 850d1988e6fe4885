/*
 * Shows tra only while the left mouse button is held, moving it each frame to the mouse's world x
 * and y while keeping its own z. Releasing the button hides it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseCol : MonoBehaviour {
	public bool holding;
	private bool selecting = true;
	private bool isFirst = true;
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
	public Transform tra;
	// Use this for initialization
	void Start () {
		// Hidden until the first press.
		tra.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 mousePos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,0.0f);
		if(Input.GetMouseButtonDown(0)){
			tra.gameObject.SetActive(true);
		}
		if(Input.GetMouseButton(0)){
			Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePos);
			tra.position=new Vector3 (worldPosition.x,worldPosition.y,tra.position.z);
		}
		if(Input.GetMouseButtonUp(0)){
			holding=false;
			
			tra.gameObject.SetActive(false);
			// kelioID goes up by one per release, numbering the drags.
			kelioID++;
		}
		
	}
}
