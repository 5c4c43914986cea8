/*
 * Shows a discovery screen when a monster's know flag changes. Start snapshots every flag, and
 * Update compares the live flags with the snapshot every fifth counted frame while the screen is
 * closed and the social view is not shown. Each poll reports at most one change and updates that
 * entry, so other changes appear in later polls after the screen closes.
 */
using UnityEngine;

public class MonsterFoundManager : MonoBehaviour
{
    public GameObject screen;
    public MonsterView monsterView;

    private static int delay = 5;

    /// <summary>
    /// Parallel to MonsterAttrs.attrs.monstersAttrs by index; sized once in Start.
    /// </summary>
    private bool[] lastKnow;

    private int delayIteration = 0;

    private void Start()
    {
        lastKnow = new bool[MonsterAttrs.attrs.monstersAttrs.Length];
        for (int i = 0; i < lastKnow.Length; i++)
        {
            lastKnow[i] = MonsterAttrs.attrs.monstersAttrs[i].know;
        }
    }

    private void Update()
    {
        //Evitar bug con socialmenu
        if (MultiplayerSocial.instance.isView())
        {
            return;
        }

        // The counter advances only past the social-view check, so polls run on counted frames 0,
        // 5, 10 and so on.
        if (delayIteration++ % delay != 0)
        {
            return;
        }

        if (!screen.activeSelf)
        {
            for (int i = 0; i < lastKnow.Length; i++)
            {
                // Any difference counts, in either direction.
                if (lastKnow[i] != MonsterAttrs.attrs.monstersAttrs[i].know)
                {
                    lastKnow[i] = MonsterAttrs.attrs.monstersAttrs[i].know;
                    screen.SetActive(true);
                    monsterView.Build(MonsterAttrs.attrs.monstersAttrs[i].name);
                    Analytics.LogEvent("Monster_discovered", MonsterAttrs.attrs.monstersAttrs[i].section.ToString(), MonsterAttrs.attrs.monstersAttrs[i].name);
                    break;
                }
            }
        }
    }
}
