/*
 * Once SetFollow(true) is called, this moves its object to the pointer's world position right away
 * and again on every frame.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour {
	
	bool _follow = false;
	
	
	void Start () {
	
	}
	
	void Update ()
	{
		if (_follow) 
		{
            FollowMousePos();
		}
	}
	
	public void SetFollow(bool value)
	{
		_follow = value;
		if(_follow) 
		{
			FollowMousePos();
		}
	}
	
    public void FollowMousePos()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The z value is half a unit past the main camera's z, whatever depth the screen point
        // produced.
        transform.position = new Vector3(pos.x, pos.y, (Camera.main.transform.position.z + 0.5f));
    }
	
}
