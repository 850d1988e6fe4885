/*
 * Writes LoadLevelsEvent.continentName and a 0–1 fraction as a rounded whole percent to the label.
 * For example, 0.456 gives "<name> 46%".
 */
using UnityEngine;

public class ContinentNameAndPercent : MonoBehaviour {
	
	
	public UILabel label;
	
	
	public float percent
	{
		get
		{
			return 0;
		}
		set
		{
			label.text = string.Format("{0} {1:0}%",LoadLevelsEvent.continentName,value * 100);
		}
	}
}
