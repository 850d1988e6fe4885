/*
 * Shows a palette button for one placeable item type and refreshes it every frame from the
 * remaining count in the level manager's data. With none left, the button's renderer and collider
 * are turned off; otherwise one indicator dot marks the count. Dragging spawns a prefab copy that
 * follows the pointer and tells the dragging object the type, and ChangeCount adjusts the same
 * counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class DraggableGUIElement : MonoBehaviour {
	
	GameObject draggableSprite;
	public ITEM_SELECTED type;
	public List<GameObject> dots;
	public GameObject prefab;
	public LevelManager manager;
	public InputControl InputControl;
	public Uni2DSprite ElementSprite;
	public Color SelectedColor;
	public Color NormalColor = Color.white;
	
	// Use this for initialization
	void Start () 
	{
		UpdateCount();
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateCount();
	}
	
	public void UpdateCount()
	{
		int dotCount = 0;
		// WIRE and any unlisted type leave dotCount at 0, so the element is hidden.
		switch(type)
		{
			case ITEM_SELECTED.WIRE:
				break;
			case ITEM_SELECTED.HUB:
				dotCount = manager.data.HubCount;
				break;
			case ITEM_SELECTED.WIFI:
				dotCount = manager.data.WifiCount;
				break;
			case ITEM_SELECTED.ANTIVIRUS:
				dotCount = manager.data.AntiVirusHubCount;
				break;
			case ITEM_SELECTED.SUPER_WIFI:
				dotCount = manager.data.SuperWifiCount;
				break;
		}
		
		
		if(dotCount == 0) // Limit reached!
		{
			LimitReached();
		} 
		else
		{
			renderer.enabled = true;
			collider.enabled = true;
		}
		
		// Only the dot at index dotCount-1 is active: a count of 3 activates dots[2], and a count
		// above dots.Count activates none.
		for(int i = 0; i < dots.Count; i++)
		{
			if(dotCount-1 == i)
			{
				dots[i].SetActive(true);
			}
			else
			{
				dots[i].SetActive(false);
			}
		}
	}
	
	public void DragStarted(GameObject obj)
	{	
		draggableSprite = Instantiate(prefab) as GameObject;
		// Sent by name, so the prefab needs a component with a SetFollow(bool) method.
		draggableSprite.SendMessage("SetFollow", true);
		obj.SendMessage("SelectedType", type);
	}

	public void DragEnded()
	{
		Destroy(draggableSprite);
		draggableSprite = null;
	}
	
	public void ChangeCount(int add)
	{
		switch(type)
		{
			case ITEM_SELECTED.HUB:
				manager.data.HubCount += add;
				break;
			case ITEM_SELECTED.WIFI:
				manager.data.WifiCount += add;
				break;
			case ITEM_SELECTED.ANTIVIRUS:
				manager.data.AntiVirusHubCount += add;
				break;
			case ITEM_SELECTED.SUPER_WIFI:
				manager.data.SuperWifiCount += add;
				break;
		}		
	}
	
	void LimitReached()
	{
		renderer.enabled = false;
		collider.enabled = false;
	}
}
