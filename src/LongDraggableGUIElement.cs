using UnityEngine;

/// <summary>
/// Data holder linking a long-draggable item to its toolbar button; -1 means no grid cell.
/// </summary>
public class LongDraggableGUIElement : MonoBehaviour 
{
	public DraggableGUIElement draggableGui;
	public int x = -1;
	public int y = -1;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
