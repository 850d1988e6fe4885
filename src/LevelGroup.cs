/*
 * One page of level icons: LevelTableCreator adds icons through AddChild and calls
 * InvokeReposition by SendMessage once the page is filled.
 */
using UnityEngine;



public class LevelGroup : MonoBehaviour {
	public UIGrid levelGroupGrid;
	
	void Start () {		
	}
	

	void Update () {

	}
	
	private void AddChild(GameObject childObject){
		levelGroupGrid.AddChild(childObject.transform);
	}
	
	private void InvokeReposition(){
		transform.localScale = new Vector3(1,1,1);
		
		// Pages with fewer than five icons are anchored top-right before layout.
		if (levelGroupGrid.GetChildList().size < 5)
			levelGroupGrid.pivot = UIWidget.Pivot.TopRight;
		
		levelGroupGrid.Reposition();
	}
}
