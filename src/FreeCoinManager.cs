/*
 * Runs a two-phase timer: a cooldown of interval seconds, then a show phase of showDuration
 * seconds, entered only once an ad is loaded. The button is active only in the show phase and only
 * while canShow is set, the tutorial is finished and an ad is loaded. press hands this object to
 * AdsManager.Show, and Reward grants one coin and shows the reward screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinManager : MonoBehaviour {
	public GameObject button;
	public float interval;
	public float showDuration;
	bool canShow;
	int mode; // 0 - show 1 - cooldown
	static FreeCoinManager f;
	void Awake() {
		f = this;
		// Starting in cooldown with t at 0 lets the first show phase begin as soon as an ad is
		// loaded.
		mode = 1;
	}

    float t;
	void Update() {
		if (mode == 0) {
			if (Time.unscaledTime > t) {
				mode = 1;
				t = Time.unscaledTime + interval;
			}
		} else {
			if (Time.unscaledTime > t && AdsManager.adLoaded ()) {
				mode = 0;
				t = Time.unscaledTime + showDuration;
			}
		}
		bool enable = canShow && TutorialManager.isFinish () && AdsManager.adLoaded () && mode == 0;
		if (enable != button.activeSelf) {
			button.SetActive (enable);
		}
	}

	public static void show() {
		// canShow stays false in the multiplayer view mode or while a multiplayer battle is
		// active.
		f.canShow = !MultiplayerSocial.instance.isView () && !MultiplayerBattleManager.instance.active;
	}

	public static void hide() {
		f.canShow = false;
	}

	public void press() {
		AdsManager.Show (gameObject);
    }

    void Reward() {
		MissionRewardAttr mr = new MissionRewardAttr ();
		mr.coin = true;
		mr.value = 1;
		mr.process ();
		RewardScreen.show (TextLang.get ("earned"), mr, Color.black, Color.white);
		Analytics.LogEvent ("Rewarded_Video");
        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_REWARDED_VIDEO", 1);
    }
}
