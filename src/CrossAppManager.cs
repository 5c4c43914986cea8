/*
 * Shows a button on a timer until it has been pressed once. Pressing stores "CrossApp" = 1 so
 * later launches keep it hidden, then opens the shared yes/no prompt with this object as target;
 * Yes opens a store page and No does nothing.
 */
using UnityEngine;

public class CrossAppManager : MonoBehaviour {
	public GameObject button;
	public float interval;
	public float showDuration;
	bool s;
	public void Yes()
    {
        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.solrilia.nauticallife");
	}
	public void No() { }

	static CrossAppManager f;
	void Awake() {
		f = this;
	}

	float t;
	float t2;
	void Start() {
        SecurePrefs.instance.disableUpload();
		// The read is bracketed by disableUpload and enableUpload.
		s = SecurePrefs.instance.getInt ("CrossApp", 0) == 0;
        SecurePrefs.instance.enableUpload();
	}

	void Update() {
		bool canShow = s && TutorialManager.isFinish () && !SubscribeManager.instance.isShow ();
		// interval is in minutes and showDuration in seconds: interval 5 waits 300 s. t starts at
		// 0, so the first showing comes interval minutes after start.
		if (canShow && !button.activeSelf && Time.unscaledTime - t > interval * 60) {
			button.SetActive (true);
			t2 = Time.unscaledTime;
		}
		if (!canShow && button.activeSelf) {
			button.SetActive (false);
		}
		// Ending a showing resets t, so the next wait starts from now.
		if (button.activeSelf && Time.unscaledTime - t2 > showDuration) {
			t = Time.unscaledTime;
			button.SetActive (false);
		}
	}

	public void press()
	{
		t = Time.unscaledTime;
		button.SetActive (false);
		s = false;
        SecurePrefs.instance.disableUpload();
		SecurePrefs.instance.set ("CrossApp", 1);
        SecurePrefs.instance.enableUpload();
		AskManager.show (TextLang.get ("cross_app"), gameObject);
	}
}
