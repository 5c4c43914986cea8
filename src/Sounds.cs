/*
 * The static methods play the two shop clips through the instance set in Awake; before any Awake
 * they do nothing.
 */
using UnityEngine;

// Shop sounds.
public class Sounds : MonoBehaviour {
	public AudioSource buySellFailed;
	public AudioSource buySellSuccess;

	static Sounds s;

	void Awake() {
		s = this;
	}

	public static void PlayBuySellFailed() {
		if (s != null)
			s.buySellFailed.Play();
	}

	public static void PlayBuySellSucess() {
		if (s != null)
			s.buySellSuccess.Play();
	}
}
