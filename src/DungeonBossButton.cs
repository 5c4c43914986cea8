/*
 * Boss button on a dungeon map. While locked, a click shows a requirement screen for the map's
 * artifacts, and Reward unlocks it and starts the boss hunt. Once open and undefeated, a click
 * starts the hunt directly. Win marks the boss defeated, hides the button, opens the map's forward
 * door and unlocks its trophy. Both flags are stored under keys built from bossMonsterName, and
 * load must run first because it fetches map.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonBossButton : SaveLoad
{
    bool defeated = false;
    bool isOpen = false;
    bool loaded;

    Map map;

    void OnClick()
    {
        if (isOpen)
        {
            if (!defeated)
            {
                battle();
            }
        }
        else
        {
            MissionGenericAttrs generic = new MissionGenericAttrs();
            // The text keys use 1-based ids. For example, mapID 0 and dungeonLevel 2 give
            // "boss_name_1_3".
            generic.nameText = "boss_name_" + (map.mapID+1) + "_" + (map.dungeonLevel+1);
            generic.text = "boss_desc_" + (map.mapID+1) + "_" + (map.dungeonLevel+1);
            // The array gets one slot per artifact kind with a positive count, and i fills them in
            // order. For example, artifacts = 2, artifacts2 = 0 and artifacts3 = 1 give two
            // entries: Artifact and Artifact3.
            generic.requires = new MissionRequireAttr[(map.artifacts > 0 ? 1 : 0) + (map.artifacts2 > 0 ? 1 : 0) + (map.artifacts3 > 0 ? 1 : 0)];
            int i = 0;
            if (map.artifacts > 0)
            {
                generic.requires[i] = new MissionRequireAttr();
                generic.requires[i].type = RequireType.Item;
                generic.requires[i].name = "Artifact";
                generic.requires[i].quantity = map.artifacts;
                i++;
            }
            if (map.artifacts2 > 0)
            {
                generic.requires[i] = new MissionRequireAttr();
                generic.requires[i].type = RequireType.Item;
                generic.requires[i].name = "Artifact2";
                generic.requires[i].quantity = map.artifacts2;
                i++;
            }
            if (map.artifacts3 > 0)
            {
                generic.requires[i] = new MissionRequireAttr();
                generic.requires[i].type = RequireType.Item;
                generic.requires[i].name = "Artifact3";
                generic.requires[i].quantity = map.artifacts3;
                i++;
            }
            GenericMissionScreen.show(generic, map.bossSprite, gameObject);
        }
    }

    public void Reward()
    {
        // Setting isOpen first means later clicks skip the requirement screen and go straight to
        // battle.
        isOpen = true;
        battle();
    }



    public void Win()
    {
        // Being defeated also deactivates this button's object.
        setDefeated(true);
        if (map.getNextDoor() != null)
        {
            map.getNextDoor().open();
        }

        // A bossTrophy of -1 means the boss has no trophy.
        if (map.bossTrophy != -1)
        {
            TrophyManager.unlock(map.bossTrophy);
        }
    }

    void setDefeated(bool d)
    {
        defeated = d;
        gameObject.SetActive(!defeated);
    }

    void battle()
    {
        MonsterCatchManager.startHunt(map.bossMonsterName, gameObject);
    }

    public override void save()
    {
        // Skipping saves until load has run keeps the defaults from overwriting stored state.
        if (!loaded)
            return;
        SecurePrefs.instance.set(map.bossMonsterName + "Defeat=", defeated?1:0);
        SecurePrefs.instance.set(map.bossMonsterName + "Open=", isOpen?1:0);
    }

    public override void load()
    {
        map = GetComponentInParent<Map>();
        // The keys look like "<bossMonsterName>Defeat=". A missing or other value reads as false.
        setDefeated(SecurePrefs.instance.getInt(map.bossMonsterName + "Defeat=") == 1 ? true : false);
        isOpen = SecurePrefs.instance.getInt(map.bossMonsterName + "Open=") == 1 ? true : false;
        loaded = true;
    }
}
