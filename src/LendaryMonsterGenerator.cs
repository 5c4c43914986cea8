/*
 * Periodically tries to spawn a legendary monster at a random valid spot within the camera view.
 * It uses a day or night pool depending on TimeSystem.
 */
using System.Collections.Generic;
using UnityEngine;

public class LendaryMonsterGenerator : MonoBehaviour
{
    public TileObject [] lendaries;
    public TileObject [] onlyDaylendaries;
    public TileObject [] onlyNightlendaries;

    public TileMapLayer objects;

    public float prob;

    float time = 0f;

    List<TileObject> dayLendaries;
    List<TileObject> nightLendaries;

    // Use this for initialization
    void Start()
    {
        // Each pool is the shared legendaries plus the day-only or night-only ones, built once.
        dayLendaries = new List<TileObject>();
        dayLendaries.AddRange(lendaries);
        dayLendaries.AddRange(onlyDaylendaries);

        nightLendaries = new List<TileObject>();
        nightLendaries.AddRange(lendaries);
        nightLendaries.AddRange(onlyNightlendaries);
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        float delay = 60;
        float p = prob;
        // A type-3 bait in slot 0 shortens the interval to 10 seconds and makes the spawn certain.
        if (BaitManager.inUse(0) != null && BaitManager.inUse(0).type == 3)
        {
            delay = 10;
            p = 1f;
        }

        if (time > delay)
        {
            if (Random.value < p)
            {
                TileObject t = getRandomLendary();

                Bounds vis = MainCamera.getVisibleArea();
                Vector2 pos = vis.center;

                // With the post-increment, the body runs at most 101 times.
                int tentatives = 0;
                int l, c;
                do
                {
                    // A uniform random point inside the visible bounds.
                    pos = (Vector2)vis.min + vis.size.x*Vector2.right*Random.value + vis.size.y*Vector2.up*Random.value;
                    objects.tileMap.pointToTile(pos, out l, out c);
                    if (objects.validObject(t, l, c, 0))
                        break;
                } while (tentatives++ < 100);

                

                // Rechecked because the loop can end on an invalid cell.
                if (objects.validObject(t, l, c, 0))
                {
                    TileObject o = GameObject.Instantiate(t).GetComponent<TileObject>();
                    objects.placeObject(o, l, c, 0);
                }
            }

            // The timer resets whether or not a monster was placed.
            time = 0f;
        }

        
    }

    TileObject getRandomLendary()
    {
        if (TimeSystem.isNight()) return nightLendaries[Random.Range(0, nightLendaries.Count)];
        return dayLendaries[Random.Range(0, dayLendaries.Count)];
    }
}
