/*
 * Plays its AudioSource at random intervals while the game clock lies inside the window t0..t1.
 */
using UnityEngine;

public class SoundRandom : MonoBehaviour {
	public float t0;
	public float t1;
	public float minDelay, maxDelay;
	[System.NonSerialized]
	public float t;
	AudioSource sound;

	// Use this for initialization
	void Start () {
		sound = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		int day = TimeSystem.getDay();
		float time = TimeSystem.getTime();
		if (sound.isPlaying)
			return;
		// When t1 is below t0 the window wraps around: t0 20 and t1 6 accept times above 20 or
		// below 6.
		if (t1 < t0)
		{
			if (time > t0 || time < t1)
			{
				if (Time.time > t)
				{
					sound.Play();
					// The next play waits a uniform random delay between minDelay and maxDelay
					// after this start.
					t = Time.time + minDelay + (maxDelay - minDelay) * UnityEngine.Random.value;
				}
			}
		}else
		{
			if (time > t0 && time < t1){
				if (Time.time > t)
				{
					sound.Play();
					t = Time.time + minDelay + (maxDelay - minDelay) * UnityEngine.Random.value;
				}
			}
		}
	}
}
