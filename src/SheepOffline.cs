/*
 * Resends sheep scores whose upload failed. Each failure appends "&uid&mid&score" to the
 * PlayerPrefs key notSentSheeps. On start, if that queue has an entry, one instance kept across
 * scene loads pings ip for up to five seconds and, if the ping finishes, sends the entries one at
 * a time. The static alive flag stops other instances while one runs.
 */
using UnityEngine;
using System.Collections;

public class SheepOffline : MonoBehaviour {
	
	static bool alive = false;
	private bool error;
	public string url = "http://counter.gamesite.example/api/";
	public string ip = "8.8.8.8";
	private bool ready = true;
	void Start(){
		if(alive){
			Destroy(gameObject);
		}
		else{
			alive = true;
			string notSent = PlayerPrefs.GetString("notSentSheeps",string.Empty);
			int indx = notSent.IndexOf ('&');
			if(indx >-1){
				DontDestroyOnLoad(this);		

				StartCoroutine(CheckConnectionToMasterServer());
			}
			else{
				alive = false;
				Destroy(gameObject);
			}
		}
	} 
	/// <summary>
	/// Posts map_id and sheep to url, while uid is kept only for requeueing. On failure the entry
	/// goes back onto the saved queue and error is set, which ends parseAndSend at its next wait.
	/// </summary>
	public IEnumerator SendScore(int score, int mid, int uid){
		Debug.Log("try to send");
		ready = false;
			WWWForm form = new WWWForm();
			form.AddField("map_id", mid);
			form.AddField("sheep", score);
			WWW w = new WWW (url, form);
			yield return w;
		if(!string.IsNullOrEmpty(w.error)){
				Debug.Log("Error while sending: " + w.error);
			string savedData = PlayerPrefs.GetString("notSentSheeps",string.Empty);
			savedData +=  string.Format("&{0}&{1}&{2}",uid,mid,score);
			PlayerPrefs.SetString("notSentSheeps",savedData);
			PlayerPrefs.Save();
				ready = false;
				
				error=true;
			}
			else{
				
				Debug.Log("Sheeps sent");
				ready = true;
			}
		

	}
	
	/// <summary>
	/// Example: the queue "&amp;7&amp;3&amp;12&amp;8&amp;4&amp;5" yields uid 7, mid 3, sheep 12.
	/// The queue is saved as "&amp;8&amp;4&amp;5" and that entry is sent. After the send finishes,
	/// 8, 4, 5 is read, the key is deleted and the last entry is sent. Saving the remainder before
	/// each send lets a failed entry append behind it. A field that doesn't parse deletes the whole
	/// queue.
	/// </summary>
	private IEnumerator parseAndSend(){
		string notSentData = PlayerPrefs.GetString("notSentSheeps",string.Empty);
		int indx = notSentData.IndexOf('&',0);
		int nIndx = indx;
		
		while(indx!=-1){
			// ready starts true, so the first entry is sent at once, and each later entry waits
			// for the previous send.
			while(!ready){
				if(error){
					alive = false;
					Destroy(gameObject);
					yield break;
				}
				yield return null;
			}
			indx++;
			if(indx > notSentData.Length){
				break;
			}

			nIndx = notSentData.IndexOf('&',indx);
			int uid;
			if(!int.TryParse(notSentData.Substring(indx, nIndx - indx), out uid)){
				PlayerPrefs.DeleteKey("notSentSheeps");
				yield break;
			}
			nIndx++;
			indx = notSentData.IndexOf('&', nIndx);
			int mid;
			if(!int.TryParse(notSentData.Substring(nIndx, indx - nIndx), out mid)){
				PlayerPrefs.DeleteKey("notSentSheeps");
				yield break;
			}
			indx++;
			nIndx = notSentData.IndexOf('&', indx);
			int sheep;
			if(nIndx == -1){
				if(!int.TryParse(notSentData.Substring(indx, notSentData.Length - indx),out sheep)){
					PlayerPrefs.DeleteKey("notSentSheeps");
					yield break;
				}
				PlayerPrefs.DeleteKey("notSentSheeps");
				StartCoroutine(SendScore(sheep,mid,uid));
				break;
			}
			if(!int.TryParse(notSentData.Substring(indx, nIndx - indx), out sheep)){
				PlayerPrefs.DeleteKey("notSentSheeps");
				yield break;
			}
			indx = nIndx;
			PlayerPrefs.SetString("notSentSheeps", notSentData.Substring(indx, notSentData.Length - indx));

			StartCoroutine(SendScore(sheep,mid,uid));
		}
		// Waits for the final send; an error also ends the wait.
		while(!ready && !error){
			yield return null;
		}
		PlayerPrefs.Save();
		alive=false;
		Destroy(gameObject);
		
	}
	/// <summary>
	/// Polls the ping every 0.1 seconds for up to five seconds, and only a finished ping starts the
	/// resend.
	/// </summary>
	private IEnumerator CheckConnectionToMasterServer(){
		Debug.Log("Check if connection is available");
		Ping pingMasterServer = new Ping(ip);
		var startTime = Time.time;
		while(!pingMasterServer.isDone && Time.time < startTime + 5f){
			yield return new WaitForSeconds(.1f);
		}
		if(pingMasterServer.isDone){
			Debug.Log("connected");
			StartCoroutine(parseAndSend());
		}
		else{
			Debug.Log("no connection");
			alive = false;
			Destroy(gameObject);
		}
	}
	
	
}
