/*
 * When clicked, tints this object's label and/or sprite with clickedColor, then returns them to
 * normalColor after clickDur seconds. Either component may be absent.
 */
using UnityEngine;
using System.Collections;

public class FeedBackOnClick : MonoBehaviour {
	UILabel label;
	UISprite sprite;
	public Color normalColor;
	public Color clickedColor;
	public float clickDur = 0.1f;
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		sprite = GetComponent<UISprite>();
	
	}
	
	void OnClick () {
		if (label) label.color = clickedColor;
		if (sprite) sprite.color = clickedColor;
		// Cancelling the pending restore first means rapid clicks keep the clicked color until
		// clickDur after the last click.
		StopAllCoroutines();
		StartCoroutine(restoreColor());
	}

	IEnumerator restoreColor () {
		yield return new WaitForSeconds(clickDur);
		if (label) label.color = normalColor;
		if (sprite) sprite.color = normalColor;
	}
}
