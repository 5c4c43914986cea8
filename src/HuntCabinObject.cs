/*
 * A hunt cabin that covers a lines × cols area around its tile and collects the monsters there of
 * matching rarity. Its fill bar grows with real elapsed time at huntSpeed/60 per second. Moving
 * the cabin restarts the fill and rebuilds the monster list. unload draws a monster weighted by
 * hunt speed, grants capacity of that monster or money, and restarts the fill.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class HuntCabinObject : MonoBehaviour
{
    public TileObject o;
    public int i;
    public int j;
    public int lines;
    public int cols;
    Animator a;

    public int capacity = 3;
    public int rarity = 1;
    public float huntSpeed;

    public float priceFactor = 2f;
    public bool convertToMoney;

    /// <summary>
    /// This is the time the current fill started. HuntCabinsMap stores and restores it.
    /// </summary>
    public DateTime t;
    /// <summary>
    /// The same name can appear several times, once per matching cell entry, which raises its
    /// weight in unload.
    /// </summary>
    List<string> monsters = new List<string>();
    /// <summary>
    /// Fraction of the bar gained per second; it is 0 when there are no monsters.
    /// </summary>
    float speed = 0;


    /// <summary>
    /// -1 until Start records the real position.
    /// </summary>
    int i0 = -1;
    int j0 = -1;

    // Use this for initialization
    public void Start()
    {
        a = o.rotations[0].o.GetComponentInChildren<Animator>();
        updateSpeed();
        i0 = o.i;
        j0 = o.j;
        t = DateTime.Now;
    }

    public void clear()
    {
        monsters.Clear();
    }

    public void addMonster(string f)
    {
        if (MonsterAttrs.get(f).rarity == rarity)
            monsters.Add(f);
    }

    public void addMonsters(List<string> fs)
    {
        foreach (var f in fs)
        {
            addMonster(f);
        }
    }


    // Update is called once per frame
    public void Update()
    {
        float fill = getBarFill();
        // A change in tile position means the cabin was moved, so the fill restarts for the new
        // area.
        if (i0 != o.i || j0 != o.j)
        {
            t = DateTime.Now;
            updateSpeed();
        }
        else
        {
            // The animator goes Idle once the bar is full.
            if (a != null) a.SetBool("Idle", fill >= 1f);
        }

        i0 = o.i;
        j0 = o.j;
    }

    void updateSpeed()
    {
        clear();
        // i and j are the cabin's own cell within its area, so the scan starts that far before the
        // tile.
        for (var i = o.i-this.i; i < o.i-this.i+lines; i++)
        {
            for (var j = o.j-this.j; j < o.j-this.j+cols; j++)
            {
                var m = MonsterMap.getMonsters(i, j);
                if (m != null)
                    addMonsters(m);
            }
        }
        speed = 0;
        if (monsters.Count > 0)
            speed = huntSpeed/60;

    }


    public bool hasMonsters()
    {
        return monsters.Count > 0;
    }

    public float getBarFill()
    {
        // Using wall-clock time lets the fill keep growing while the game is closed, once t has
        // been restored.
        return Mathf.Min(1f, (float)DateTime.Now.Subtract(t).TotalSeconds*speed);
    }

    public bool complete()
    {
        return getBarFill() >= 1f;
    }

    public void unload()
    {
        // Roulette selection: with weights 1 and 3, max is 4, and r ≤ 1 picks the first monster
        // while a higher r picks the second.
        float max = 0;
        foreach (var m in monsters)
        {
            max += MonsterAttrs.get(m).getHuntSpeed();
        }

        float r = UnityEngine.Random.Range(0, max);

        float val = 0;
        for (var i = 0; i < monsters.Count; i++)
        {
            val += MonsterAttrs.get(monsters[i]).getHuntSpeed();
            if (val >= r)
            {
                MonsterValues m = MonsterAttrs.get(monsters[i]);
                if (!convertToMoney)
                {
                    if (!m.add(capacity))
                    {
                        // Returning here leaves t unchanged, so the bar stays full and unloading
                        // can be retried.
                        return;
                    }
                    Analytics.LogEvent("Unload_trap");
                    Analytics.LogEvent("Hunt", "Trap", m.startValue * capacity);
                }
                else
                {
                    // For example, value 10, capacity 3 and priceFactor 2 give 60 money.
                    int p = Mathf.FloorToInt((float)m.value * capacity * priceFactor);
                    if (!Money.canAdd(p))
                    {
                        return;
                    }
                    Money.add(p, transform);
                }
                break;
            }
        }
        // This is also reached with an empty monster list, when the loop does nothing.
        t = DateTime.Now;
        updateSpeed();

    }
}
