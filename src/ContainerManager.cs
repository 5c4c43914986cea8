/*
 * Holds a static single instance that rations container spawns. An unscaled timer raises canSpawn
 * once spawnDelay passes, and getSpawn consumes that permission only after the tutorial is
 * finished.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ContainerManager : MonoBehaviour
{
    static ContainerManager c;

    int lastMap = 0;
    bool canSpawn = false;
    float t = 0f;

    public TileObject containerBase;
    public float spawnDelay;

    // Use this for initialization
    void Awake()
    {
        c = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the timer running even when the time scale is zero.
        t += Time.unscaledDeltaTime;
        canSpawn = t > spawnDelay;
    }

    public static bool getSpawn()
    {
        // This relies on an instance having run Awake, since c is null before that.
        if (c.canSpawn && TutorialManager.isFinish())
        {
            print("Generated Container!");
            // Clearing the flag and the timer means at most one caller gets true per elapsed
            // spawnDelay.
            c.canSpawn = false;
            c.t = 0f;
            return true;
        }
        return false;
    }

    public static TileObject getContainerBase()
    {
        return c.containerBase;
    }

}
