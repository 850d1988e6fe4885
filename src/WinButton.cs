/*
 * Runs a two-stage win panel. The first click plays the tutorial tween in reverse, fires onClick
 * and restarts the panel tween over defaultDurationLoop seconds. A later click sends the panel to
 * endPos in half a second. disableOnDone fires onNext and hides the panel once it sits at endPos,
 * and disableWinScreen restores the tween endpoints saved in Start.
 */
using UnityEngine;

public class WinButton : MonoBehaviour {
	public EventDelegate[] onClick;
	public float instaSkipDelay;
	public TweenPosition tweenPos;
	public EventDelegate onNext;
	private float skipDelay;
	private bool isWinActive = false;
	public TweenPosition winTut;
	public float defaultDurationLoop = 9f;
	public float endPos = -1200f;
	private Vector3 startFrom;
	private Vector3 startTo;

	void Start(){
		startFrom = tweenPos.from;
		startTo = tweenPos.to;
	}

	public void OnMouseDown(){
		if(!isWinActive){
			winTut.PlayReverse();
			isWinActive = true;
			for(int i=0;i<onClick.Length;i++){
				onClick[i].Execute();
			}
			tweenPos.duration = defaultDurationLoop;

			tweenPos.style = UITweener.Style.Once;
			tweenPos.enabled = true;
			tweenPos.ResetToBeginning();
			skipDelay = Time.time;

		}else{
			tweenPos.duration = 0.5f;

			tweenPos.style = UITweener.Style.Once;
			// The exit tween starts from the panel's current position and changes only y, so the
			// panel moves straight toward endPos.
			tweenPos.from = tweenPos.value;
			tweenPos.to = new Vector3(tweenPos.value.x,endPos,tweenPos.value.z);
			tweenPos.ResetToBeginning();
			tweenPos.PlayForward();
		}
	}

	public void disableOnDone(){
		if(tweenPos.style == UITweener.Style.Once){
			// The one-unit tolerance limits this to the exit position; for example, a y of -1199.5
			// counts for the default endPos of -1200.
			if(Mathf.Abs(tweenPos.value.y - endPos) <= 1){
					onNext.Execute();
					tweenPos.gameObject.SetActive(false);
			}

		}
	}

	public bool getWinStatus(){
		return isWinActive;
	}

	public void disableWinScreen(){
		// Clears the win flag so the next click starts the win sequence again from the saved
		// endpoints.
		isWinActive = false;
		tweenPos.duration = defaultDurationLoop;
		tweenPos.style = UITweener.Style.Once;
		tweenPos.from = startFrom;
		tweenPos.to = startTo;
		tweenPos.ResetToBeginning();
		tweenPos.gameObject.SetActive(false);
	}
}
