using UnityEngine;

/// <summary>
/// Starts the linked FollowMouse when a long touch is reported.
/// </summary>
public class OnLongTouchStartFollow : MonoBehaviour {

	public FollowMouse behaviour;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnLongTouch()
	{
		behaviour.SetFollow(true);
	}
}
