/*
 * Times a touch from TouchStarted and sends the configured message to the sender once it has
 * lasted longTouchTime seconds.
 */
using UnityEngine;

public class LongTouch : MonoBehaviour {

	public float longTouchTime = 2f;
	public string message = "LongTouch";
	
	float _startTime;
	bool _working = false;
	
	GameObject receiver = null;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(_working)
		{
			float time = Time.time - _startTime;
		
			if(time >= longTouchTime)
			{
				receiver.SendMessage(message);
				_working = false;
			}
		}
	}
	
	void TouchStarted(GameObject sender)
	{
		_startTime = Time.time;
		receiver = sender;

	}
	
	void TouchEnded()
	{
		float time = Time.time - _startTime;
		
		// A release after the threshold also sends the message, then clears _working.
		if(time >= longTouchTime)
		{
			receiver.SendMessage(message);
		}
		
		_working = false;
	}
}
