/*
 * Shows trophy popups and reports trophies to the social platform through a static instance. On
 * every tenth Update, outside social view: when no popup is open and the tutorial is done, it
 * marks non-boss trophies already held on the platform and checks five built-in conditions. It
 * then reports every active non-boss trophy. Boss trophies arrive through unlock. Flags persist as
 * "Trophy0", "Trophy1" and so on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.PlayerLoop;
public class TrophyManager : SaveLoad
{
    private const int delay = 10;

    private int delayIteration = 0;

    public GameObject trophyScreen;

    public Image image;

    public Text text;

    public TrophyAttrs[] trophys;

    private bool [] trophyActive;

    static TrophyManager t;

    bool loaded;

    void Awake()
    {
        t = this;
        // isActive, load and save index this array, so they need Awake to have run.
        trophyActive = new bool[trophys.Length];
    }

    public static bool isActive(int i)
    {
        return t.trophyActive[i];
    }

    public override void Update()
    {
    
        base.Update();

        if (MultiplayerSocial.instance.isView())
            return;

        if ((delayIteration++%delay) != 0)
            return;

        if (!trophyScreen.activeSelf && TutorialManager.isFinish())
        {

            for (var i = 0; i < trophys.Length; i++)
            {
                // Achievements already on the platform become active without showing a popup.
                if (!trophys[i].boss && SocialController.instance.getAchievement(i))
                {
                    trophyActive[i] = true;
                }
            }

            // Indices 0 to 4 are fixed to these conditions, so trophys needs at least five
            // entries.
            if (Money.get() > 1000000f) show(0);
            if (MonsterAttrs.allKnows()) show(1);
            if (MonsterValues.collected > 1000) show(2);
            if (CastleAttrs.countAvailables() >= 7) show(3);
            // Trophy 4 stands for all the others. allTrophys skips index 4 and boss trophies.
            if (allTrophys()) show(4);

        }
        for (var i = 0; i < trophys.Length; i++)
        {
            // all other trophys
            if (trophyActive[i] && !trophys[i].boss)
            {
                // Active trophies are reported again on every such pass.
                SocialController.instance.UnlockAchievement(i);
            }
        }
        
    }

    public override void save()
    {
        // Skipping saves until load has run keeps the defaults from overwriting stored flags.
        if (!loaded)
            return;
        // save trophys
        for (var i = 0; i < trophys.Length; i++)
        {
            SecurePrefs.instance.set("Trophy"+i, trophyActive[i]?1:0);
        }
    }

    public override void load()
    {
        loaded = true;
        for (var i = 0; i < trophys.Length; i++)
        {
            trophyActive[i] = SecurePrefs.instance.getInt("Trophy"+i, 0) == 1;
        }
    }

    public static void unlock(int i)
    {
        t.show(i);
    }

    void show(int i)
    {
        // A popup appears only the first time a trophy activates. If a popup is already open, its
        // image and text are replaced.
        if (!trophyActive[i])
        {
            trophyScreen.SetActive(true);
            image.sprite = trophys[i].sprite;
            text.text = TextLang.get(trophys[i].text);
            trophyActive[i] = true;
        }
    }

    bool allTrophys()
    {
        for (var i = 0; i < trophys.Length; i++)
        {
            if (!trophyActive[i] && !trophys[i].boss && i != 4)
            {
                return false;
            }
        }
        return true;
    }
}
