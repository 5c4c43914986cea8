/*
 * Loads an Image's real sprite from Resources only while the image is inside its scroll view's
 * viewport, or always when fixedPos is set. Out of view, a loaded image is swapped back to the
 * shared loading sprite and its request dropped. At most once per 10 unscaled seconds across all
 * instances, unused assets are unloaded. The resource path is Dynamic/ plus the name of the sprite
 * the Image held when reload ran, and lastSprite tells outside sprite changes apart from the swaps
 * made here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ImageDynamicLoad : MonoBehaviour {

    public bool fixedPos = false;

    string src;
    ImageRequest loading;

    RectTransform r;

    Sprite lastSprite = null;
    public static Sprite loadingSprite;

    /// <summary>
    /// Shared by all instances, so the unload throttle is global.
    /// </summary>
    static float freeDelay = 10;
    static float lastFreeTime = 0;

    void OnEnable() {
        if (loadingSprite == null) {
            loadingSprite = Resources.Load<Sprite>("loading");
        }
        Image i = GetComponent<Image>();
        ScrollRect s = GetComponentInParent<ScrollRect>();
        if (s != null) {
            r = s.viewport;
        }

        if (lastSprite != i.sprite) {
            reload();
            lastSprite = i.sprite;
        }
    }

    bool _loaded = false;

    public void reload() {
        Image i = GetComponent<Image>();
        if (i.sprite != null) {
            src = "Dynamic/" + i.sprite.name;
        }
        loading = null;
        _loaded = false;
    }

    public bool loaded() {
        return loading != null && loading.isDone;
    }

    void Update() {
        Image i = GetComponent<Image>();
        // Only a sprite set from outside triggers reload, because every swap below updates
        // lastSprite to match.
        if (lastSprite != i.sprite) {
            reload();
            lastSprite = i.sprite;
        }

        RectTransform o = GetComponent<RectTransform>();
        Rect rect = new Rect();
        if (r != null) {
            rect = r.rect;
            // Grows the viewport rect by half the item's size on each side around the same center.
            // A 400x600 viewport centered at 0 and a 100x100 item give 500x700, still centered at
            // 0, so an item counts as visible until its pivot is half its size past an edge.
            rect.width += o.rect.width;
            rect.height += o.rect.height;
            rect.center -= o.rect.size * 0.5f;
        }
        if (fixedPos || rect.Contains(r.InverseTransformPoint(o.position))) {//Working only in scroll
            if (loading == null) {
                loading = ImageRequestManager.instance.Load(src);
                i.sprite = loadingSprite;
                lastSprite = i.sprite;
                _loaded = false;
            }
        } else {
            if (loading != null && loading.isDone) {
                i.sprite = loadingSprite;
                lastSprite = i.sprite;
                if (Time.unscaledTime - lastFreeTime > freeDelay) {
                    Resources.UnloadUnusedAssets();
                    lastFreeTime = Time.unscaledTime;
                }
                loading = null;
            }
        }

        // If the request found no sprite, the placeholder stays.
        if (loading != null && loading.isDone) {
            if (loading.sprite != null) {
                i.sprite = loading.sprite;
                lastSprite = i.sprite;
            }
            _loaded = true;
        }
    }

}
