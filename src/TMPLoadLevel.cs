/*
 * Clicking this object's collider loads the scene named APILevels.
 */
using UnityEngine;

public class TMPLoadLevel : MonoBehaviour {
	public void OnMouseDown(){
		Application.LoadLevel ("APILevels");
	}
}
