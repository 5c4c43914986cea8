/*
 * Door between dungeon maps. A backward (prev) door is always open. A forward door is locked until
 * opened, either through the key requirement screen via Reward or by the boss's Win. An open door
 * sends the menu to the previous or next dungeon map. Only the forward door's state is persisted,
 * per map and level.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonDoorButton : SaveLoad
{
    public SpriteRenderer renderer;

    public Sprite lockSprite, unlockSprite;
    
    public bool prev = false;

    bool loaded;
    bool isOpen = false;

    Map map;

    void OnClick()
    {
        if (!isOpen)
        {
           
            // getBoss includes inactive children, so on a map with any boss button, even a
            // defeated one, the key path is never offered and the door waits for the boss's Win.
            if (map.getBoss() == null)
            {
                MissionGenericAttrs generic = new MissionGenericAttrs();
                generic.nameText = "dungeon_name_" + (map.mapID+1) + "_" + (map.dungeonLevel+1);
                // The keys are 1-based. For example, mapID 1 and dungeonLevel 0 give
                // "dungeon_desc_2_1".
                generic.text = "dungeon_desc_" + (map.mapID+1) + "_" + (map.dungeonLevel+1);
                
                generic.requires = new MissionRequireAttr[1];
                generic.requires[0] = new MissionRequireAttr();
                generic.requires[0].name = "Key";
                generic.requires[0].quantity = map.keys;
                generic.requires[0].type = RequireType.Item;

                GenericMissionScreen.show(generic, map.bossSprite, gameObject);
            }
            else
            {
                MsgManager.show(TextLang.get("need_boss"), true);
            }
        }
        else
        {
            go();
        }
    }

    public void Reward()
    {
        // Opening before go means the unlocked sprite and state are set before leaving.
        open();
        go();
    }

    void go()
    {
        if (prev)
        {
            MenuManager.instance.goMapMenu(map.prevDungeon);
        }
        else
        {
            MenuManager.instance.goMapMenu(map.nextDungeon);
        }
    }

    /// <summary>
    /// Builds the label for the destination map. Level-0 maps, and level-1 maps reached through a
    /// forward door, show their name; every other case shows "level N". For example, a prev door
    /// leading to level 1 reads as level 1.
    /// </summary>
    public string getText()
    {
        // map is found lazily here because this can run before load has set it.
        if (map == null)
            map = GetComponentInParent<Map>();
        MapValues m;

        if (prev)
        {
            m = Globals.maps.get(map.prevDungeon);
        }
        else
        {
            m = Globals.maps.get(map.nextDungeon);
        }

        if (m.dungeonLevel == 0 || (m.dungeonLevel == 1 && !prev))
        {
            return TextLang.get(m.showName);
        }
        return TextLang.get("level")+" "+m.dungeonLevel;
    }

    public void open()
    {
        setOpen(true);
    }

    void setOpen(bool o)
    {
        isOpen = o;
        // The sprite always mirrors isOpen.
        renderer.sprite = o?unlockSprite:lockSprite;
    }

    public override void save()
    {
        if (!loaded)
            return;
        // Only forward doors store state. load forces prev doors open.
        if (!prev)
            SecurePrefs.instance.set("DungeonDoorOpen_" + (map.mapID+1) + "_" + (map.dungeonLevel+1) + "=", isOpen?1:0);
    }

    public override void load()
    {
        map = GetComponentInParent<Map>();
        if (!prev)
            setOpen(SecurePrefs.instance.getInt("DungeonDoorOpen_" + (map.mapID+1) + "_" + (map.dungeonLevel+1) + "=") == 1 ? true : false);
        else
            setOpen(true);

        loaded = true;
    }
}
