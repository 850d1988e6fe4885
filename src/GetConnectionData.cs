/*
 * Fetches the world sheep total from url, either on enable when getOnEnable is set or whenever
 * getNewData is called. While the request is pending or after an error, it hides the title and
 * label and shows the offline message. On success it reverses that, writes the total to the label
 * and passes it to both share components. Every referenced object is optional.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class GetConnectionData : MonoBehaviour {
	public UILabel connectedLabel;
	public GameObject title;
	public GameObject offlineMessage;
	public string url = "http://counter.gamesite.example/api/";
	public FBShare fbShare;
	public FBShare twShare;
	public bool getOnEnable;
	// Use this for initialization
	void OnEnable () {
		if (getOnEnable) {
			getNewData ();
		}
	}
	
	public void getNewData(){
		WWW getData = new WWW(url);
		
		StartCoroutine(WaitForRequest(getData));
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		// The offline look is applied before the wait, so it stays visible until a response
		// arrives.
		if (title)	title.SetActive(false);
		if(connectedLabel) connectedLabel.enabled = false;
		if (offlineMessage) offlineMessage.SetActive(true);
		yield return www;
		if(www.error == null) {
			if (title)	title.SetActive(true);
			if(connectedLabel) connectedLabel.enabled = true;
			if (offlineMessage) offlineMessage.SetActive(false);
			
			// Expects a JSON object with a total field, whose string value is used as is, with "
			// sheep" appended only for the label.
			JSONNode N = JSON.Parse(www.text);
			if(connectedLabel) connectedLabel.text =  N["total"].Value +" sheep";
			
			if(fbShare) {
				fbShare.setTotalCount(N["total"].Value);
			}
			if(twShare) {
				twShare.setTotalCount(N["total"].Value);
			}
			
			
			
		} 
		
		
		
		else
		{
			Debug.Log(www.error);
			if (title)	title.SetActive(false);
			if(connectedLabel) connectedLabel.enabled = false;
			if (offlineMessage) offlineMessage.SetActive(true);
		}    
	}
}
