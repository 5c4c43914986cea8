using UnityEngine;

// The music playing: fades the current one out and another in.
public class ScreenState : MonoBehaviour {
	public SoundFade music; // the default music

	static ScreenState s;
	SoundFade current;

	void Awake() {
		s = this;
		current = music;
	}

	public static void setMusic(SoundFade m) {
		if (s.current == m)
			return;
		if (s.current != null)
			s.current.Stop();
		m.Play();
		s.current = m;
	}

	public static void resetMusic() {
		setMusic(s.music);
	}
}
