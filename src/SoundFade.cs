/*
 * Fades an AudioSource between silence and its initial volume: mode 1 raises the volume, -1 lowers
 * it and 0 holds it. Playback starts while fading in and stops at zero.
 */
using UnityEngine;

public class SoundFade : MonoBehaviour {

	public float speed;
	[System.NonSerialized]
	public int mode = 0;
	private float startVolume;
	AudioSource sound;

	// Use this for initialization
	void Start ()
	{
		sound = GetComponent<AudioSource>();
		startVolume = sound.volume;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unscaled time keeps fades running when Time.timeScale is 0; speed is volume per second.
		sound.volume = Mathf.Clamp(sound.volume + mode * speed * Time.unscaledDeltaTime, 0, startVolume);
		if (mode == -1 && sound.volume == 0 && sound.isPlaying)
			sound.Stop();
		if (mode == 1 && sound.volume > 0 && !sound.isPlaying)
			sound.Play();
	}

	public void Play()
	{
		mode = 1;
	}

	public void Stop()
	{
		mode = -1;
	}
}
