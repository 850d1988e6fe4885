using UnityEngine;

/// <summary>
/// Plays clips through an AudioSource of its own. A one-shot plays over what the source is
/// playing; otherwise the clip replaces it.
/// </summary>
public class AudioManager : Singleton<AudioManager> {
	private AudioSource source;

	public void Play(AudioClip clip, Vector3 position = default(Vector3), float volume = 1, float pitch = 1, bool oneShot = false){
		if(source == null){
			source = gameObject.AddComponent<AudioSource>();
		}
		source.pitch = pitch;
		if(oneShot){
			source.PlayOneShot(clip, volume);
		}else{
			source.clip = clip;
			source.volume = volume;
			source.Play();
		}
	}
}
