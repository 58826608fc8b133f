using UnityEngine;

/// <summary>
/// Plays the background music and the button sound; one is kept across scenes.
/// </summary>
public class AudioControl : MonoBehaviour {
	public AudioSource audioBGM;
	public AudioSource audioEffect;
	private Params.AudioClip baseAudioClip = Params.AudioClip.None;

	public void DontDestory() {
		DontDestroyOnLoad (gameObject);
	}

	public Params.AudioClip getBaseAudioClip() {
		return baseAudioClip;
	}

	public void PlayBGM(Params.AudioClip audioClip) {
		baseAudioClip = audioClip;
		audioBGM.clip = Resources.Load ("Sounds/BGM/" + audioClip, typeof(AudioClip)) as AudioClip;
		audioBGM.Play ();
	}

	public void PlayButtonClick() {
		audioEffect.PlayOneShot (Resources.Load ("Sounds/ButtonClick", typeof(AudioClip)) as AudioClip);
	}
}
