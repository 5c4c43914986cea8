/*
 * Turns a Resources path into an ImageRequest that holds the loaded Sprite. Load loads at once and
 * returns a finished request. Update drains the queue in batches of one per eight queued, plus
 * one, once the frame counter passes delay, and resets the counter after a batch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageRequest {
    public string src;
    public bool isDone = false;
    public Sprite sprite;
}

public class ImageRequestManager : MonoBehaviour {

    public static ImageRequestManager instance;
    Queue<ImageRequest> list = new Queue<ImageRequest>();
    int t = 0;
    public int delay = 5;

    void Awake() {
        instance = this;
    }


    void Update() {
        t++;
        // With 20 queued, 20/8+1 gives 3 loads in this batch.
        int max = (list.Count / 8) + 1;
        if (t > delay) {
            for (int i = 0; i < max && list.Count > 0; i++) {
                ImageRequest image = list.Dequeue();
                image.sprite = Resources.Load<Sprite>(image.src);
                image.isDone = true;
                t = 0;
            }
        }
    }

    public ImageRequest Load(string src) {
        ImageRequest request = new ImageRequest();
        request.src = src;

        if (list.Count == 0) {
            t = delay;
        }

        request.sprite = Resources.Load<Sprite>(request.src);
        request.isDone = true;

        return request;
    }
}
