/*
 * On click, opens url with Application.OpenURL.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {
	public string url;
	public void OnClick () {
		Application.OpenURL(url);
	}
}
