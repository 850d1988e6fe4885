using UnityEngine;

/// <summary>
/// Pauses or resumes play: ToggleGame sets the input's isGameActive to the value this one holds.
/// </summary>
public class ToggleGamePlay : MonoBehaviour {
	public bool isGameActive;

	public void ToggleGame(){
		InputControl.instance.isGameActive = isGameActive;
	}
}
