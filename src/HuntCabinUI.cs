/*
 * Overlay for a hunt cabin tile that stretches a bar to the cabin's fill, shows a full label at a
 * fill of 1 or more, and shows a no-monsters label. The HuntCabinObject is fetched once from o and
 * then polled every frame. Nothing changes while the game is paused, and disabling resets the bar
 * and hides the full label.
 */
using UnityEngine;

public class HuntCabinUI : TileObjectUI {
    public GameObject bar;
    public GameObject fullText;
    public GameObject noMonstersText;

    HuntCabinObject h;

    void Start() {
    }

    void Update() {
        if (h == null && o != null) {
            h = o.GetComponent<HuntCabinObject>();
        }
        if (o != null) {
            set(h.getBarFill(), h.hasMonsters());
        }
    }

    public void set(float value, bool hasMonsters) {
        if (Time.timeScale > 0) {
            bar.transform.localScale = new Vector3(value, bar.transform.localScale.y, bar.transform.localScale.z);
            // The label changes only when it disagrees with the fill, so SetActive is not called
            // every frame.
            if (!fullText.activeSelf && value >= 1f || fullText.activeSelf && value < 1f) {
                fullText.SetActive(value >= 1f);
            }
            noMonstersText.SetActive(!hasMonsters);
        }
    }

    void OnDisable() {
        bar.transform.localScale = new Vector3(0, bar.transform.localScale.y, bar.transform.localScale.z);
        fullText.SetActive(false);
    }
}
