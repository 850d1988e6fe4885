using UnityEngine;

/// <summary>
/// Base component with no behaviour of its own.
/// </summary>
public class IClickable : MonoBehaviour {
	
	public IClickable()
	{
			
	}
	
    // Use this for initialization
    void Start () 
	{
    }

    // Update is called once per frame
    void Update () 
	{
    }

}
