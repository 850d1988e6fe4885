/*
 * Gives press feedback on a clicked collider. A press scales the object to scalePressed, tints it
 * to pressedColor and plays aClip, and a release restores scaleNormal and normalColor. Presses are
 * ignored while the game is inactive unless ignoreGame is set.
 */
using UnityEngine;

public class TouchFeedback : MonoBehaviour {
	public float scaleNormal;
	public float scalePressed;
	public AudioClip aClip;
	public bool ignoreGame;
	private InputControl InputController;
	public Uni2DSprite sprite;
	public Color normalColor;
	public Color pressedColor;

	public TextMesh txtMesh;

	void Start(){
		InputController = InputControl.instance;
	}

	void OnMouseDown(){
		if(!InputController.isGameActive && !ignoreGame){
			return;
		}

		if(aClip){
			Singleton<AudioManager>.Instance.Play(aClip);
		}
		transform.localScale = new Vector3(scalePressed,scalePressed,transform.localScale.z);
		if(sprite){
			sprite.VertexColor = pressedColor;

		}

		if(txtMesh){
			txtMesh.color = pressedColor;
		}
	}

	/// <summary>
	/// A release always restores the normal look, even after a press that was ignored.
	/// </summary>
	void OnMouseUp(){
		transform.localScale = new Vector3(scaleNormal,scaleNormal,transform.localScale.z);
		if(sprite){
			sprite.VertexColor = normalColor;
		}

		if(txtMesh){
            txtMesh.color = normalColor;
		}
	}

}
