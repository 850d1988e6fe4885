/*
 * A sheep piece that turns its connection state into sprites, idle animations, a shared counter
 * and plug sounds. A wire stored by setWire is read by checkIfConnected. A Wifi set through
 * setWifi can connect the sheep without a wire and pass that state on to its wire. Update waits a
 * random time, then starts blink while connected or moveEars while not, and both coroutines stop
 * early if the state flips. init clears connected without changing ConnectedSheepCounter.count.
 */
using System;
using UnityEngine;
using System.Collections;

public class Sheep : MonoBehaviour, SnappableObject {
	public GameObject gObject{ get { return this.gameObject; } }
	public Uni2DSprite sheepFur;
	public Uni2DSprite[] sheepActive;
	public Uni2DSprite[] sheepInactive;

	public Color activeSheepColor;
	public Color inactiveSheepColor;

	public float minAnimRandInactive;
	public float maxAnimRandInactive;

	public float minAnimRandActive;
	public float maxAnimRandActive;

	public float earShakeDur = 0.5f;
	public float earAnimLast = 3f;

	public float blinkAnimLast = 3f;

	private float nextAnim;
	private float currAnimWait;

	private bool connected;
	public bool isMultiConnect = false;

	public bool virus;
	public AudioClip connectSound;
	public AudioClip disconnectSound;

	private AudioSource wireDragSound;

	public Wire wire;
	private Wifi wifi;

	private bool furAnimating;
	private float currAnimTime;
	public float animTime = 5f;
    public bool isSnappable = true;
	private bool soundCR;

	private bool netSource;
    

	public bool isConnectedToNetwork()
	{
		return connected;
	}

	public void init(){

		// The first idle wait is drawn from the inactive range and the timer restarts from zero.
		nextAnim = UnityEngine.Random.Range (minAnimRandInactive, maxAnimRandInactive);
		currAnimWait = 0f;
		connected = false;
		sheepFur.gameObject.SetActive (true);

		for (int i=0;i<sheepActive.Length;i++) {
			sheepActive[i].gameObject.SetActive(false);
		}
		// Only the second inactive sprite is hidden here; index 0 keeps whatever state it already
		// had.
		sheepInactive [1].gameObject.SetActive (false);

		sheepFur.VertexColor = inactiveSheepColor;
	}

    public bool getSnappable()
    {
        return isSnappable;
    }

	public bool getMultiSnap(){
		return isMultiConnect;
	}

	/// <summary>
	/// The counter moves only on a real change. False to true adds one, and true to false subtracts
	/// one unless the counter is already zero, so repeated calls with the same value leave it
	/// alone.
	/// </summary>
	public void setConnected(bool con){
		if(!connected && con){
			ConnectedSheepCounter.count++;
		}

		if(!con && connected && ConnectedSheepCounter.count > 0){
			ConnectedSheepCounter.count--;
		}

		connected = con;

        // Connecting hides every inactive sprite and shows the first active one with the active
        // fur color. Disconnecting does the reverse with the inactive sprites.
        if (con)
        {
			StopCoroutine(moveEars());
			for (int i=0;i<sheepInactive.Length;i++) {
				sheepInactive[i].gameObject.SetActive(false);
			}
            sheepActive[0].gameObject.SetActive(true);
			sheepFur.VertexColor = activeSheepColor;

        }
        else
        {
			StopCoroutine(blink());
			for (int i=0;i<sheepActive.Length;i++) {
				sheepActive[i].gameObject.SetActive(false);
			}
			sheepFur.VertexColor = inactiveSheepColor;
            sheepInactive[0].gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Stops the drag sound when a real wire arrives. Unless a check is already pending, it starts
	/// playPlugOutSound, which runs up to its first yield at once and so records the old wire
	/// before the next line replaces it.
	/// </summary>
	public void setWire(Wire w){
		if (wireDragSound && w != null) {
			wireDragSound.Stop ();

		}
		if (!soundCR) {
			StartCoroutine(playPlugOutSound());
		}
		wire = w;
	}

	public void setWifi(Wifi w){
		wifi = w;
		checkWifiConnection();
	}

	public void checkIfConnected(){
		if(wire != null){
			if(wire.internet){
				setConnected(true);
			}else{
				setConnected(false);
			}
		}else{
			setConnected(false);
		}
	}

	/// <summary>
	/// The sheep connects through wifi only when the Wifi gives internet and the sheep has no
	/// virus. In that case it connects and, if it is wired, reports internet and a sheep to its
	/// wire while keeping the wire's virus flag. In every other case only netSource is cleared, and
	/// connected keeps its value.
	/// </summary>
	public void checkWifiConnection(){
		if(wifi!=null){
			if(wifi.givesInternet()){
				if(!virus){
					netSource = true;
					setConnected(true);

					if(wire!=null){
						wire.setConnected(givesInternet(),true,givesSheep(),wire.virused);
					}
				}else{
					netSource = false;
				}
			}else{
				netSource = false;
			}
		}else{
			netSource = false;
		}
	}

	public void setWireDragSound(AudioSource wds){
		wireDragSound = wds;
	}

	public bool givesSheep()
	{
		return true;
	}
	
	public bool givesInternet()
	{
		return false;
	}

	public bool givesVirus()
	{
		return virus;
	}
	public bool removesVirus()
	{
		return false;
	}

	/// <summary>
	/// Waits two end-of-frame points, then compares the wire from before with the wire now. Losing
	/// a wire plays the disconnect sound, gaining one plays the connect sound, and no change plays
	/// nothing. While the double-click removal sound is playing, nothing plays. soundCR blocks new
	/// checks until this one finishes.
	/// </summary>
	IEnumerator playPlugOutSound(){

		bool prevWire = wire!=null;
		soundCR = true;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(InputControl.instance.doubleClickRemoveSoundIsPlaying)
		{
			soundCR = false;
			yield break;
		}
		bool currentCon = wire!=null;

		if(!currentCon && prevWire ){
			Singleton<AudioManager>.Instance.Play(disconnectSound, Vector3.zero,1,1,true);
		}else if(currentCon && !prevWire)
		{
			if(wireDragSound)
				wireDragSound.Stop();
			Singleton<AudioManager>.Instance.Play(connectSound, Vector3.zero, 1, 1,true);
		}
		soundCR = false;



	}

	public void toggleRotateAnim(){
		furAnimating = !furAnimating;
	}

	void Update(){
		if(furAnimating)
		{
			// Spins the fur at minus 360 degrees times the elapsed fraction; for example, 2.5 of 5
			// seconds gives -180. The timer wraps to zero after each full turn.
			sheepFur.transform.localEulerAngles = new Vector3(0,0,-Mathf.Lerp(0,360,currAnimTime/animTime));
			currAnimTime+=Time.deltaTime;
			if(currAnimTime >= animTime){
				currAnimTime = 0f;
			}
		}


		// Once nextAnim seconds pass, a blink or ear move starts, and a new wait is drawn from the
		// range that matches the current state.
		currAnimWait += Time.deltaTime;
		if(currAnimWait >= nextAnim){
			if(connected){
				StartCoroutine(blink());
				nextAnim = UnityEngine.Random.Range (minAnimRandActive, maxAnimRandActive);
			}else{
				StartCoroutine(moveEars());
				nextAnim = UnityEngine.Random.Range (minAnimRandInactive, maxAnimRandInactive);
			}
			currAnimWait = 0f;
		}
	}

	/// <summary>
	/// Shows the second active sprite for about blinkAnimLast seconds and then switches back.
	/// Losing the connection mid-blink hides all active sprites and ends the blink.
	/// </summary>
	IEnumerator blink(){
		float animLast = blinkAnimLast;
		sheepActive [1].gameObject.SetActive (true);
		sheepActive[0].gameObject.SetActive(false);
		while(animLast >= 0){
			if(!connected){
				for (int i=0;i<sheepActive.Length;i++) {
					sheepActive[i].gameObject.SetActive(false);
				}
				yield break;
			}
			animLast-=Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		sheepActive [0].gameObject.SetActive (true);
		sheepActive [1].gameObject.SetActive (false);
	}

	/// <summary>
	/// Runs for earShakeDur seconds, swapping the two inactive sprites each time the earAnimLast
	/// countdown runs out, and ends with sprite 0 shown. A swap happens only when earAnimLast is
	/// shorter than earShakeDur, so with the defaults of 3 and 0.5 none occurs. Connecting during
	/// the move hides every inactive sprite and stops it.
	/// </summary>
	IEnumerator moveEars(){
		float time = 0f;
		bool earActive = false;
		float animLast = earAnimLast;
		while(time < earShakeDur){
			time += Time.deltaTime;
			if(connected){
				for (int i=0;i<sheepInactive.Length;i++) {
					sheepInactive[i].gameObject.SetActive(false);
				}
				yield break;
			}
			animLast-=Time.deltaTime;
			if(animLast <= 0){
				if(earActive){
					sheepInactive[0].gameObject.SetActive(true);
					sheepInactive[1].gameObject.SetActive(false);
				}else{
					sheepInactive[0].gameObject.SetActive(false);
					sheepInactive[1].gameObject.SetActive(true);
				}
				animLast = earAnimLast;
				earActive = !earActive;
			}

			yield return null;
		}
		sheepInactive [0].gameObject.SetActive (true);
		sheepInactive [1].gameObject.SetActive (false);
	}

}
