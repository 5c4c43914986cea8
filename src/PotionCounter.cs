/*
 * Countdown badge for an active bait. build registers the bait in its BaitManager.useGroup slot
 * and sets the end time from its duration. Update shows the time left, and once it runs out it
 * clears that slot and destroys the badge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PotionCounter : MonoBehaviour {
    public Text timeText;
    public Image image;
    BaitValues b;
    DateTime t0;

    void Update() {
        TimeSpan t = t0.Subtract(DateTime.Now);
        // Whole minutes, then two-digit seconds: 95 seconds left shows 1:35.
        timeText.text = (int)t.TotalMinutes + ":" + t.Seconds.ToString("00");
        if (t.TotalSeconds <= 0) {
            BaitManager.useGroup[b.group] = null;
            Destroy(gameObject);
        }
    }

    public void build(string name) {
        b = ItemsAttrs.get(name).o.GetComponent<BaitValues>();
        t0 = DateTime.Now.Add(TimeSpan.FromSeconds(b.duration));
        image.sprite = ItemsAttrs.get(name).spriteUI;
        BaitManager.useGroup[b.group] = b;
    }
}
