/*
 * Builds a share text by putting the locally saved sheep total in place of {X} and an externally
 * supplied world total in place of {Y}. It then posts the text to Facebook when facebook is true,
 * otherwise to Twitter.
 */
using UnityEngine;

public class FBShare : MonoBehaviour {
	
	public string messageToShare = "I have connected to the internet {X} sheep." +
		"The total number of sheep connected in the world is {Y} (out of 1 billion)." +
		"www.gamesite.example";
	/// <summary>
	/// Used for {Y} until setTotalCount, for example from the connection-data request, replaces it.
	/// </summary>
	string totalCount = "100000";
	public bool facebook = true;
	public void setTotalCount(string tc){
		totalCount = tc;
	}
	public void share(){
		// TotalSheep falls back to 0 when nothing has been saved yet.
		string fbMessage = messageToShare.Replace("{X}", PlayerPrefs.GetInt("TotalSheep",0).ToString());
		fbMessage = fbMessage.Replace("{Y}", totalCount);
		if (facebook) {
			Debug.Log ("Sharing on facebook");
			Debug.Log (fbMessage);
			SocialController.FacebookShare (fbMessage);
		} else {
			Debug.Log ("Sharing on twitter");
			Debug.Log (fbMessage);
			SocialController.TwitterShare (fbMessage);
		}
	}
}
