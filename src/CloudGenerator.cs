/*
 * Spawns a random cloud prefab at random intervals on a random row of map. It sends the cloud from
 * column 0 to column cols, or the reverse when invert is set.
 */
using UnityEngine;

public class CloudGenerator : MonoBehaviour
{
    public Cloud [] baseCloud;
    public TileMap map;
    public float minSpeed;
    public float maxSpeed;
    public float minInterval;
    public float maxInterval;
    public bool invert = false;

    float t = 0f;
    float delay = 0f;


    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        // delay starts at 0, so the first cloud appears on the first frame.
        if (t > delay)
        {
            generate();
        }
    }

    void generate()
    {
        Cloud c = GameObject.Instantiate(baseCloud[Random.Range(0, baseCloud.Length)]).GetComponent<Cloud>();
        c.gameObject.SetActive(true);
        c.transform.SetParent(transform);
        int l = Random.Range(0, map.lines);
        if (!invert)
        {
            // The direction is the world offset of one column step, and the fade-out point is
            // column cols, one past the last column.
            c.set(map.tileToPoint(l, 0), map.tileToPoint(l, map.cols), map.tileToOffset(0, 1), Random.Range(minSpeed, maxSpeed));
        }
        else
        {
            c.set(map.tileToPoint(l, map.cols), map.tileToPoint(l, 0), map.tileToOffset(0, -1), Random.Range(minSpeed, maxSpeed));
        }
        // A fresh random interval is drawn after each spawn, and the timer restarts from zero.
        delay = Random.Range(minInterval, maxInterval);
        t = 0f;

    }
}
