/*
 * Holds one combatant's HP, MP, a lasting status effect with its turns left, and a hit-animation
 * timer; build resets them all. damage, selfEffect, cure and the MP methods change and clamp the
 * values, then refresh the texts. Each turn, isEntityTurn tells whether it may act, and nextTurn
 * deals poison and counts the effect down.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleEntity : MonoBehaviour
{
    [System.Serializable]
    public class Bar
    {
        public int value;
        public int max;
    }

    public int hp;
    public Bar mpBar = new Bar();
    public Text hpText;
    public Text mpText;
    public float animDuration = 0.5f;

    private int maxHP;
    /// <summary>
    /// Seconds left of the hit animation; Update counts it down on unscaled time, so it still runs
    /// at a time scale of zero.
    /// </summary>
    private float anim;
    private EffectType effect;
    private int effectLevel;
    private int effectMaxD;
    private int turns;

    private void Update()
    {
        if (anim > 0)
        {
            anim -= Time.unscaledDeltaTime;
        }
    }

    public void build(int maxHP, int maxMP, int mp)
    {
        this.maxHP = maxHP;
        hp = maxHP;
        mpBar.max = maxMP;
        // MP is kept within 0..maxMP, so mp 15 with maxMP 10 starts at 10.
        mpBar.value = Mathf.Clamp(mp, 0, maxMP);
        effect = EffectType.None;
        turns = 0;
        anim = 0;
        refresh();
    }

    private void refresh()
    {
        hpText.text = hp + "/" + maxHP;

        if (mpText != null)
        {
            mpText.text = mpBar.value + "/" + mpBar.max;
        }
    }

    public bool isAnim()
    {
        return anim > 0;
    }

    public bool isDead()
    {
        return hp <= 0;
    }

    public bool canUseMP(int n)
    {
        return mpBar.value >= n;
    }

    public void useMP(int n)
    {
        mpBar.value = Mathf.Max(0, mpBar.value - n);
        refresh();
    }

    public void miss()
    {
        anim = animDuration;
    }

    public int damage(int d, int maxD, int state, EffectType effect, int level, StrokeAnimType strokeAnim)
    {
        EffectTypesAttrs attrs = EffectTypesAttrs.instance;

        //Overdamage scales the hit as Weapon.getDamage shows it; Ice already on this entity weakens it
        if (effect != EffectType.None)
        {
            // If getOverDamage returned 0.25, d 10 would become ceil(12.5) = 13.
            d = Mathf.CeilToInt(d * (1f + attrs.getOverDamage(effect, level)));
        }

        if (turns > 0 && this.effect == EffectType.Ice)
        {
            d = Mathf.CeilToInt(d * (1f + attrs.getWeakness(this.effect, effectLevel)));
        }

        hp = Mathf.Max(0, hp - d);
        anim = animDuration;

        // Only poisoning or sleeping effects last; one lands when none is running or it differs
        // from the stored one, and restarts the same effect only if its repeat flag is set.
        bool lasting = attrs.getPoisonDamage(effect, level) > 0 || attrs.isSleep(effect);

        if (lasting && (turns == 0 || this.effect != effect || attrs.get(effect).repeat))
        {
            EffectAttrs e = attrs.get(effect, level);
            this.effect = effect;
            effectLevel = level;
            effectMaxD = maxD;
            // Random.Range with ints excludes its upper bound, hence +1: minTurns 2 and maxTurns 3
            // give 2 or 3 turns.
            turns = Random.Range(e.minTurns, e.maxTurns + 1);
        }

        refresh();
        return d;
    }

    public void selfEffect(int d, int maxD, EffectType effect, int level, StrokeAnimType strokeAnim)
    {
        if (effect == EffectType.Water)
        {
            // Water heals its power times maxD, rounded up and capped by cure at maxHP.
            cure(Mathf.CeilToInt(EffectTypesAttrs.instance.get(effect, level).power * maxD));
        }
        else if (effect == EffectType.Earth)
        {
            hp = Mathf.Min(maxHP, EffectTypesAttrs.instance.getHP(effect, level, hp));
            refresh();
        }
    }

    public bool isEffectTurn()
    {
        return turns > 0;
    }

    public void nextTurn()
    {
        if (turns <= 0)
        {
            return;
        }

        // Poison per turn is the effect's poison fraction of the maxD stored when it landed,
        // rounded up.
        int poison = Mathf.CeilToInt(EffectTypesAttrs.instance.getPoisonDamage(effect, effectLevel) * effectMaxD);

        if (poison > 0)
        {
            hp = Mathf.Max(0, hp - poison);
            anim = animDuration;
        }

        if (--turns == 0)
        {
            effect = EffectType.None;
        }

        refresh();
    }

    public bool isEntityTurn()
    {
        // The entity acts unless a sleep effect still has turns left.
        return turns <= 0 || !EffectTypesAttrs.instance.isSleep(effect);
    }

    public bool fullHP()
    {
        return hp >= maxHP;
    }

    public void cure(int n)
    {
        hp = Mathf.Min(maxHP, hp + n);
        refresh();
    }

    public bool fullMP()
    {
        return mpBar.value >= mpBar.max;
    }

    public void restoreMP(int n)
    {
        mpBar.value = Mathf.Min(mpBar.max, mpBar.value + n);
        refresh();
    }
}
