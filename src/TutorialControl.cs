/*
 * Shows tutorial images one at a time in a sliding help panel. On start it parses the level JSON
 * and, if the current chapter and stage match a TutorialInfo entry, opens that tutorial, pauses
 * gameplay and enters a forced sequence. ShowNext steps through the entry's follow-up images, then
 * resumes play and closes the panel. Next and Prev browse freely, and resolveButtons hides arrows
 * at either end.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour {
	[System.Serializable]
	public class TutorialInfo{
		public int tutIndex;
		public string chapter;
		public int stage;
		public int[] nextIndex;
	}
	public string[] tuts;
	public TutorialControl.TutorialInfo[] tutInfo;

	public UISprite tutImg;
	public GameObject next;
	public GameObject prev;
	public ToggleGamePlay enableGameToggle;
	public ToggleGamePlay disableGameToggle;
	public TweenPosition helpTweenPos;
    public string rootJSONObjectName = "data";

	/// <summary>
	/// Index into tuts of the image currently displayed.
	/// </summary>
	private int currOpen;
	private TutorialControl.TutorialInfo forceTut;
	/// <summary>
	/// How many entries of forceTut.nextIndex have been shown so far.
	/// </summary>
	private int countForced;
	private bool forceOpen;
	void Start () {
		resolveButtons ();
		SimpleJSON.JSONNode root = SimpleJSON.JSON.Parse(LoadLevelsEvent._JsonMsg);
		if(root==null){
			return;
		}
        SimpleJSON.JSONClass rootObj;
        SimpleJSON.JSONArray levelsJSON = null;
		if(root[rootJSONObjectName]!=null){
            rootObj = root[rootJSONObjectName].AsObject;
            levelsJSON = rootObj["levels"].AsArray;
		}
		if(levelsJSON==null){
			return;
		}
		for(int i=0;i<tutInfo.Length;i++){
			if(LoadLevelsEvent.continentID == tutInfo[i].chapter){
				// A stage is the 1-based position of the current level id in the levels array, so
				// the level at index 2 is stage 3.
				for(int j=0;j<levelsJSON.Count;j++){
					if(LevelManager.id == levelsJSON[j].AsInt && tutInfo[i].stage == (j+1)){
						currOpen = tutInfo[i].tutIndex;
						tutImg.spriteName = tuts[currOpen];
						tutImg.MakePixelPerfect();
						helpTweenPos.PlayForward();
						disableGameToggle.ToggleGame();
						forceOpen=true;
						forceTut = tutInfo[i];
						countForced = 0;
						resolveButtons();
						return;
					}
				}
			}
		}
	
	}
	public void Open(){
		resolveButtons ();
	}
	public void ShowNext(){
		if (forceOpen) {
			// With nextIndex {4,5}, the first two calls show tuts[4] then tuts[5], and the third
			// call ends the sequence.
			if(forceTut.nextIndex.Length > countForced){
				currOpen = forceTut.nextIndex[countForced];
				tutImg.spriteName = tuts[currOpen];
				tutImg.MakePixelPerfect();
				countForced++;
				resolveButtons ();
			}else{
				forceOpen = false;
				enableGameToggle.ToggleGame();
				helpTweenPos.PlayReverse();
			}
						
		} else {
			enableGameToggle.ToggleGame ();
			helpTweenPos.PlayReverse ();
		}
	}
	void resolveButtons(){
		// The prev arrow is hidden on the first image and the next arrow on the last.
		if (currOpen == 0) {
			prev.SetActive (false);
		} else {
			prev.SetActive(true);
		}
		if (currOpen == tuts.Length - 1) {
			next.SetActive (false);
		} else {
			next.SetActive (true);
		}
	}
	public void Next(){
		currOpen++;
		resolveButtons ();
		tutImg.spriteName = tuts [currOpen];
		tutImg.MakePixelPerfect ();
	}
	public void Prev(){
		currOpen--;
		resolveButtons ();
		tutImg.spriteName = tuts [currOpen];
		tutImg.MakePixelPerfect ();
	}

}
