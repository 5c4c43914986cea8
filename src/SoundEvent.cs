using UnityEngine;

public class SoundEvent : MonoBehaviour {
	public float time;
	[System.NonSerialized]
	public int day;
	AudioSource sound;

	// Use this for initialization
	void Start () {
		sound = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		int day = TimeSystem.getDay();
		float time = TimeSystem.getTime();
		if (this.day <= day && time > this.time && time < this.time + 1.0f && !sound.isPlaying)
		{
			sound.Play();
			this.day = day + 1;
		}
	}
}
