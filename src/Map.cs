/*
 * Per-map settings: ids, links to neighbouring dungeons, key and artifact counts for doors and the
 * boss, and boss data. On its first Update the map may place one container at a random valid cell.
 * It also finds its forward door and boss button among its children.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    public string name;

    public MapLayer objects;
    public TileObject container;

    [Space]
    public int mapID;
    public int dungeonLevel;

    public string prevDungeon;
    public string nextDungeon;

    [Space]
    public int keys;
    public int artifacts;
    public int artifacts2;
    public int artifacts3;
    /// <summary>
    /// -1 means the boss grants no trophy.
    /// </summary>
    public int bossTrophy = -1;

    [Space]
    public Sprite bossSprite;
    public string bossMonsterName;

    bool start = false;



    // Use this for initialization
    void Update()
    {
        if (!start)
        {
            // verify if allow to spawn a container in this map
            bool spawn = ContainerManager.getSpawn();
            // getSpawn runs before the other checks, so the permission is consumed even when this
            // map is being shown for a multiplayer battle or social view and gets no container.
            if (!MultiplayerBattleManager.instance.active && !MultiplayerSocial.instance.isView() && spawn)
            {
                // spawn a container in this map
                int l = Random.Range(0, objects.tileMap.lines);
                int c = Random.Range(0, objects.tileMap.cols);
                int count = 0;
                // Validity is tested with the default container base, even when the map's own
                // container is the one placed. Each failure re-rolls, up to about 99 times.
                while (!objects.validObject(ContainerManager.getContainerBase(), l, c, 0) && count++ < 99)
                {
                    l = Random.Range(0, objects.tileMap.lines);
                    c = Random.Range(0, objects.tileMap.cols);
                }

                if (count < 99)
                {
                    TileObject o = GameObject.Instantiate(
                        container == null ?
                        ContainerManager.getContainerBase() : container
                        ).GetComponent<TileObject>();
                    objects.placeObject(o, l, c, 0);
                }
            }
            // Set even when nothing spawned, so the attempt happens once per instance.
            start = true;
        }
    }

    public DungeonDoorButton getNextDoor()
    {
        // Inactive children are included, and the first door with prev false is returned.
        DungeonDoorButton [] ds = GetComponentsInChildren<DungeonDoorButton>(true);
        foreach (var d in ds)
        {
            if (d.prev == false)
            {
                return d;
            }
        }
        return null;
    }

    public DungeonBossButton getBoss()
    {
        return GetComponentInChildren<DungeonBossButton>(true);
    }
}
