/*
 * On a mouse press, sends each target its message at the same index, plays aClip if set and tints
 * the sprite with clickColor. Releasing the mouse restores normalColor.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	
	
	public GameObject[] targets;
	public string[] messages;
	public InputControl inputController;
	public AudioClip aClip;
	public WinButton winButton;
	public Color normalColor;
	public Color clickColor;
	public Uni2DSprite sprite;
	public float scalePressed = 1.1f;
	public float scaleNormal = 1f;
	public void OnMouseDown () {
		// Acts while the game is active or while the win screen is showing, which is the same as
		// isGameActive || getWinStatus(). In the win case the win screen is closed before the
		// messages go out.
		if(inputController.isGameActive || (!inputController.isGameActive && winButton.getWinStatus())) {
			if(winButton.getWinStatus()) {
				winButton.disableWinScreen();
			}
			// messages needs at least as many entries as targets.
			for(int i=0;i < targets.Length; i++) {
				targets[i].SendMessage(messages[i]);
			}
			if(aClip) {
				AudioManager.Instance.Play(aClip);
			}
			
			sprite.VertexColor = clickColor;
		}
	}

	void OnMouseUp () {
		sprite.VertexColor = normalColor;
	}
}
