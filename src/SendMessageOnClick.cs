using UnityEngine;

/// <summary>
/// A board-area button: a click sends message to target.
/// </summary>
public class SendMessageOnClick : MonoBehaviour {
	public GameObject target;
	public string message;

	public void OnClick(){
		target.SendMessage(message);
	}
}
