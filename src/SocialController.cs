/*
 * Shares a message to Twitter or Facebook. It uses the installed app when Awake found one, and
 * opens a web address in the browser otherwise. Awake sets the static instance, keeps the object
 * across scene loads, starts downloading the share image and asks an Android helper class whether
 * each app's package is installed. Both flags start false, so share calls made before Awake take
 * the browser path.
 */
using System;
using System.Collections;
using UnityEngine;

public class SocialController : MonoBehaviour
{
	//tweet urls
	static string TWAddress = "http://twitter.com/intent/tweet";

	//fb url and id
	static string AppID = "YOUR_FACEBOOK_APP_ID"; 

	//image to share link

	public static string imageLink = "http://www.sharegame.example/images/share_icon.png";
	private Texture2D imageToShare;

	static bool isTwAppInstalled = false;
	static bool isFbAppInstalled = false;

	public static SocialController instance;

	void Awake()
	{
		instance = this;

		DontDestroyOnLoad(this);

		StartCoroutine(downloadTexture());

		AndroidJavaObject activity = null;

		AndroidJavaObject currentActivity = null; 

		if(activity == null) 
		{ 
			using (AndroidJavaClass acObj = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
			{ 
				currentActivity = acObj.GetStatic<AndroidJavaObject>("currentActivity"); 
			} 
		}

		// The helper gets the current Unity activity as its context before the two package checks,
		// which are the only places the install flags are set.
		using(AndroidJavaClass jclassSocial = new AndroidJavaClass("com.zendero.socialmediacheck.Social")){

			if (jclassSocial != null){
				activity = jclassSocial.CallStatic<AndroidJavaObject>("instance");
				activity.Call("setContext", currentActivity); 

				isTwAppInstalled = activity.Call<bool>("isPackageInstalled", "com.twitter.android");
				isFbAppInstalled = activity.Call<bool>("isPackageInstalled", "com.facebook.katana");

			}
		}
	}

	public static void FacebookShare(string msg)
	{	
		if(isFbAppInstalled){
			SPShareUtility.FacebookShare("http://sharegame.example/");
		}else{
			ShareOnFB(msg, 
				"http://sharegame.example/",
				imageLink,
				"CONNECT SHEEP",
				"www.sharegame.example");
		}
	}

	#region 
	void OnLoginSuccess()
	{
		Debug.Log("Logged in");
	}

	void OnLoginFail() 
	{
		Debug.Log("Failed to log in");

	}
	#endregion

	public static void TwitterShare(string msg)
	{
		if(isTwAppInstalled){
			SPShareUtility.TwitterShare(msg);
		}else{
			// Without the app, the message is URL-escaped and sent as the text parameter of the
			// tweet intent address.
			Application.OpenURL(TWAddress + 
				"?text=" + WWW.EscapeURL(msg));
		}
	}

	/// <summary>
	/// Builds a Facebook feed dialog address. The name, caption, description and actions JSON are
	/// escaped, while the link and picture addresses are appended unchanged.
	/// </summary>
	static void ShareOnFB(string msg, string lnk, string piclnk, string name, string caption)
	{
		//this is extra to maken it usuable for us
		string link = 
			"https://www.facebook.com/dialog/feed?app_id=" + AppID + 
				"&link=" + lnk + 
				"&picture=" + piclnk +
				"&name=" + WWW.EscapeURL(name) +
					"&caption=" + WWW.EscapeURL(caption) +
					"&description=" + WWW.EscapeURL(msg) +
			//official part
				"&actions=" + WWW.EscapeURL("[{ name: 'www.sharegame.example', link: 'http://sharegame.example/' }]") +
			   "&redirect_uri=https://facebook.com/";

		Application.OpenURL(link);
	}

	static string ReplaceSpace(string val)
	{
		return val.Replace(" ", "%20");
	}

	/// <summary>
	/// Turns escaped line feeds back into real newline characters.
	/// </summary>
	static string ReplaceWebNewlines(string val)
	{
		return val.Replace("%0A", "\n");
	}

	/// <summary>
	/// Fetches imageLink once. On success the texture is kept in imageToShare; on failure the error
	/// is only logged.
	/// </summary>
	IEnumerator downloadTexture(){
		WWW www = new WWW (SocialController.imageLink);
		yield return www;
		if (www.error == null) {
			imageToShare = www.texture;
			Debug.Log ("sucess downloading image");
		} else {
			Debug.Log ("error downloading image:" + www.error);
		}

	}
}
