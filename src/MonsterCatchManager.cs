/*
 * Runs a turn-based fight between the player and one monster on a modal screen while scaled game
 * time is paused. The static startHunt picks the monster, optionally as a special variant with
 * power and life multipliers, then calls start to build both BattleEntity bars and reset the turn
 * state. Update advances the timer t on unscaled time only while neither side is animating, and
 * uses it to step through interval phases: after each attack, the effect phase and then the turn
 * phase decide who acts next and trigger monsterAttack. When a side dies, endHunt marks the end,
 * showEnd shows the result panel, and finish grants drops, records, analytics or multiplayer score
 * before hiding the screen.
 */
using UnityEngine;

public class MonsterCatchManager : MonoBehaviour
{
    public GameObject screen;
    public MonsterView monsterView;
    public WeaponView weaponView;
    public BattleMonsterSize battleMonsterSize;
    public GameObject attackButtons;
    public BattleEntity player;
    public BattleEntity monster;
    public BattleLog log;
    public BattleSkillView normalSkillView;
    public BattleSkillView specialSkillView;
    public GameObject powerups;
    public AudioSource potionSound;
    public float intervalDuration;
    public float effectIntervalDuration;
    public float endIntervalDuration;
    public float endDuration;
    public GameObject win;
    public GameObject loose;
    public GameObject record;
    public SoundFade lendMusic;

    /// <summary>
    /// Single instance, set in Awake, through which the static methods reach this component.
    /// </summary>
    private static MonsterCatchManager f;
    /// <summary>
    /// 1 while it is the player's turn, 2 while it is the monster's turn.
    /// </summary>
    private int turn;
    /// <summary>
    /// Seconds of idle unscaled time since the last reset. A negative value acts as a delay: start
    /// sets it to -startDelay, so with startDelay 1 the attack buttons appear, and attack accepts
    /// input, one idle second later.
    /// </summary>
    private float t;
    private float fixedTime;
    private string monsterName;
    private bool end;
    private bool isShowEnd;
    /// <summary>
    /// Phase of the turn cycle: 0 idle, 1 waiting effectIntervalDuration before effectTurn, 2
    /// waiting intervalDuration before endInterval.
    /// </summary>
    private int interval;
    private bool started;
    private bool isWin;
    /// <summary>
    /// Counts lost hunts for the lifetime of this component; start does not reset it.
    /// </summary>
    private int loses;
    /// <summary>
    /// Added to both the minimum and maximum weapon damage of the player's attacks.
    /// </summary>
    private int powerBoost;
    private bool hunting;
    private bool special;
    private string specialName;
    /// <summary>
    /// Multiplier on the monster's damage range; 1 unless getSpecialMonster sets another value.
    /// </summary>
    private float monsterPower;
    /// <summary>
    /// Multiplier on the monster's maximum HP; 1 unless getSpecialMonster sets another value.
    /// </summary>
    private float monsterLife;
    /// <summary>
    /// Pending request to show the attack and powerup buttons once animations finish and t is
    /// positive.
    /// </summary>
    private bool showAttackButton;
    /// <summary>
    /// Optional object that receives a "Win" or "Loose" message from finish.
    /// </summary>
    private GameObject o;
    public float startDelay = 1f;

    private void Awake()
    {
        f = this;
    }

    private void Update()
    {
        if (screen.activeSelf)
        {
            // Mirrors the battle mana bar into the player's stored mana every frame, so spent or
            // restored mana carries over after the fight.
            Player.instance.mp = player.mpBar.value;

            //Pasa de turno Monstruo -> Jugador
            if (!player.isAnim() && !monster.isAnim())
            {
                // t only grows while both entities are idle, so every interval duration counts
                // from the end of the last animation.
                t += Time.unscaledDeltaTime;

                if (t > 0 && showAttackButton)
                {
                    attackButtons.SetActive(true);
                    powerups.SetActive(true);
                    showAttackButton = false;
                }
            }

            if (!end)
            {
                // Death is checked every frame, so a kill ends the fight without waiting for the
                // current interval to expire.
                if (player.isDead() || monster.isDead())
                {
                    interval = 0;
                    endHunt(false);
                }

                if (interval == 2 && t > intervalDuration)
                {
                    endInterval();
                }

                if (interval == 1 && t > effectIntervalDuration)
                {
                    effectTurn();
                }
            }
            else
            {
                // After endHunt, t counts up from -endIntervalDuration; the result panel is shown
                // once t turns positive, and the screen closes when t passes endDuration.
                if (t > 0 && !isShowEnd)
                {
                    isShowEnd = false;
                    showEnd();
                }

                if (t > endDuration)
                {
                    finish(false);
                }
            }
        }
        else if (hunting)
        {
            hunting = false;
            Time.timeScale = 1.0f;
            MapScreen.showButtons();
        }
    }

    public static void startHunt(string monsterName, GameObject o = null)
    {
        // Pauses scaled time. The battle keeps running because Update uses unscaledDeltaTime.
        Time.timeScale = 0;
        f.hunting = true;
        f.monsterName = monsterName;
        f.specialName = string.Empty;
        f.monsterPower = 1;
        f.monsterLife = 1;
        f.special = false;

        // Special monster variants are only rolled outside multiplayer matches.
        if (!MultiplayerBattleManager.instance.active)
        {
            f.special = NPCS.instance.getSpecialMonster(monsterName, out f.specialName, out f.monsterPower, out f.monsterLife);
        }

        // start reads monsterName, special and the multipliers, so those fields must be set first.
        f.start();
        f.screen.SetActive(true);
        f.win.SetActive(false);
        f.loose.SetActive(false);
        f.record.SetActive(false);
        f.o = o;
        MapScreen.hideButtons();
    }

    public void start()
    {
        MonsterValues monsterValues = MonsterAttrs.get(monsterName);
        Weapon actual = Globals.weapons.get();

        // Battle music changes for rarity 5, special and boss monsters.
        if (monsterValues.rarity == 5 || special || monsterValues.boss)
        {
            ScreenState.setMusic(lendMusic);
        }

        battleMonsterSize.start(special || monsterValues.boss, monsterValues.minSize, monsterValues.maxSize, monsterValues.sizeRecord);
        // The player starts the fight with the mana carried over from before.
        player.build(Player.instance.maxHP, Player.instance.maxMP, Player.instance.mp);

        // Earth-effect monsters take their HP from the effect table instead of maxHP. Both paths
        // scale by monsterLife and truncate, e.g. maxHP 40 with monsterLife 1.5 gives 60.
        if (monsterValues.effect == EffectType.Earth)
        {
            monster.build((int)(EffectTypesAttrs.instance.getHP(monsterValues.effect, monsterValues.effectLevel, monsterValues.maxHP) * monsterLife), 999999, 99999);
        }
        else
        {
            monster.build((int)(monsterValues.maxHP * monsterLife), 999999, 99999);
        }

        monsterView.BuildBattle(monsterName, specialName, battleMonsterSize.size);
        weaponView.Build(actual);

        attackButtons.SetActive(false);
        powerups.SetActive(false);
        log.gameObject.SetActive(false);
        setBoost(0);

        isWin = false;
        interval = 0;
        end = false;
        // The negative start gives the delay before the first player input.
        t = -startDelay;
        turn = 1;
        showAttackButton = true;
        isShowEnd = false;
    }

    /// <summary>
    /// Stores the boost and rebuilds both skill views so they show the boosted numbers; start
    /// resets the boost to 0 and powerup type 0 sets it to 3.
    /// </summary>
    public void setBoost(int b)
    {
        Weapon actual = Globals.weapons.get();
        powerBoost = b;
        normalSkillView.build(actual, actual.primary, powerBoost);
        specialSkillView.build(actual, actual.secondary, powerBoost);
    }

    public void attack(bool primary = false)
    {
        // Input is rejected after the fight ends, during the starting delay (t below 0) and on the
        // monster's turn.
        if (end || t < 0 || turn == 2)
        {
            return;
        }

        Weapon actual = Globals.weapons.get();
        // Passing true selects the weapon's primary skill; the default false selects the secondary
        // one.
        WeaponSkill skill = primary ? actual.primary : actual.secondary;

        //Mana
        if (skill.mana > 0)
        {
            // Without enough mana the attack is cancelled with a message, and the turn is not
            // spent.
            if (!player.canUseMP(skill.mana))
            {
                MsgManager.show(TextLang.get("no_mana"), true);
                return;
            }
            else
            {
                player.useMP(skill.mana);
            }
        }

        // Miss chance is the complement of skill accuracy, e.g. accuracy 0.9 gives a 10% miss. The
        // damage range comes from the day or night weapon numbers plus powerBoost.
        attack(player, monster, Player.instance.getName(), getWeaponMinNumber() + powerBoost, getWeaponMaxNumber() + powerBoost, actual.criticalChance, 1 - skill.accuracy, skill.effect, skill.effectLevel, skill.name, Globals.weapons.get().strokeAnim);
        startEffectInterval();

        // Buttons stay hidden until startInterval gives the player another turn.
        attackButtons.SetActive(false);
        powerups.SetActive(false);
    }

    public void monsterAttack()
    {
        MonsterValues monsterValues = MonsterAttrs.get(monsterName);

		// The monster's effect is applied only when the roll is at or below effectChance and the
		// effect is not Earth. For Earth monsters the effect only affects HP in start.
		if (Random.value > monsterValues.effectChance || monsterValues.effect == EffectType.Earth)
        {
            attack(monster, player, TextLang.get("Monsters", ',', monsterValues.showName), getMonsterMinNumber(), getMonsterMaxNumber(), monsterValues.criticalChance, monsterValues.missChance, EffectType.None, 0, string.Empty, monsterValues.strokeAnim);
        }
        else
        {
            attack(monster, player, TextLang.get("Monsters", ',', monsterValues.showName), getMonsterMinNumber(), getMonsterMaxNumber(), monsterValues.criticalChance, monsterValues.missChance, monsterValues.effect, monsterValues.effectLevel, string.Empty, monsterValues.strokeAnim);
        }

        startEffectInterval();
    }

    private void attack(BattleEntity self, BattleEntity opponent, string selfName, int minD, int maxD, float critical, float miss, EffectType effect, int effectLevel, string effectName, StrokeAnimType strokeAnim)
    {
        // Base damage interpolates between the bounds, e.g. min 4, max 10, roll 0.5 gives 7.
        float randonW = Random.value;
        int d = Mathf.RoundToInt(Mathf.Lerp(minD, maxD, randonW));
        int state = 0;

        // Miss and critical use separate rolls, and miss is tested first. A critical deals
        // ceil(maxD × 1.5), e.g. maxD 7 gives 11. state is 0 for normal, 1 for critical and 2 for
        // miss.
        if (Random.value < miss)
        {
            d = 0;
            state = 2;
        }
        else if (Random.value < critical)
        {
            d = Mathf.CeilToInt(maxD * 1.5f);
            state = 1;
        }

        if (state == 2)
        {
            opponent.miss();
        }
        else
        {
            // An effect needs a further roll within its accuracy. Water effects skip damaging the
            // opponent and only apply the self effect with d.
            if (effect != EffectType.None && Random.value <= EffectTypesAttrs.instance.get(effect, effectLevel).accuracy)
            {
                if (effect != EffectType.Water)
                {
                    // d is replaced by what damage returns, so the log shows the damage that was
                    // actually applied.
                    d = opponent.damage(d, maxD, state, effect, effectLevel, strokeAnim);
                }

                self.selfEffect(d, maxD, effect, effectLevel, strokeAnim);
            }
            else
            {
                d = opponent.damage(d, maxD, state, EffectType.None, 0, strokeAnim);
            }
        }

        // The effect name is logged whenever the attack carries an effect, even when the effect
        // roll failed.
        if (effect != EffectType.None)
        {
            log.show(selfName, TextLang.get(effectName), state, d);
        }
        else
        {
            log.show(selfName, string.Empty, state, d);
        }
    }

    /// <summary>
    /// Opens the effect phase; if neither side has an effect turn pending, the code skips straight
    /// to the turn phase.
    /// </summary>
    private void startEffectInterval()
    {
        t = 0;
        interval = 1;

        if (!player.isEffectTurn() && !monster.isEffectTurn())
        {
            startInterval();
        }
    }

    /// <summary>
    /// Runs after effectIntervalDuration: advances both entities' per-turn state, then picks the
    /// next turn.
    /// </summary>
    public void effectTurn()
    {
        player.nextTurn();
        monster.nextTurn();

        startInterval();
    }

    /// <summary>
    /// Chooses who acts next. After the player's turn the monster acts if monster.isEntityTurn() is
    /// true; otherwise the player goes again and the buttons return. After the monster's turn the
    /// same rule applies the other way round. A side whose isEntityTurn() is false is skipped.
    /// </summary>
    private void startInterval()
    {
        t = 0;
        interval = 2;

        if (turn == 1)
        {
            if (monster.isEntityTurn())
            {
                turn = 2;
            }
            else
            {
                turn = 1;
                showAttackButton = true;
            }
        }
        else
        {
            if (player.isEntityTurn())
            {
                turn = 1;
                showAttackButton = true;
            }
            else
            {
                turn = 2;
            }
        }
    }

    /// <summary>
    /// Runs after intervalDuration. On the player's turn it only clears the phase and waits for
    /// attack input.
    /// </summary>
    public void endInterval()
    {
        interval = 0;

        if (player.isDead() || monster.isDead())
        {
            endHunt(false);
        }
        else if (turn == 2)
        {
            monsterAttack();
        }
    }

    public void endHunt(bool isTimeout)
    {
        MonsterValues monsterValues = MonsterAttrs.get(monsterName);

        // A timeout always counts as a loss; otherwise the player wins while alive.
        if (isTimeout)
        {
            isWin = false;
        }
        else
        {
            if (!player.isDead())
            {
                isWin = true;
            }
            else
            {
                isWin = false;
            }
        }

        // Delays the result panel by endIntervalDuration idle seconds.
        t = -endIntervalDuration;
        end = true;
    }

    public void showEnd()
    {
        MonsterValues monsterValues = MonsterAttrs.get(monsterName);

        if (!player.isDead())
        {
            // A win beating the stored size record shows the record panel instead of the plain win
            // panel. The check runs before finish adds the new size.
            if (battleMonsterSize.size > monsterValues.sizeRecord)
            {
                record.SetActive(true);
            }
            else
            {
                win.SetActive(true);
            }
        }
        else
        {
            loose.SetActive(true);
        }
    }

    public void finish(bool forced)
    {
        // Runs only after end is set; exit sets it first for forced closes.
        if (!end)
        {
            return;
        }

        MonsterValues monsterValues = MonsterAttrs.get(monsterName);
        Time.timeScale = 1;

        // In a multiplayer match a win only adds the monster's start value to the match score;
        // drops, stars and records are skipped.
        if (MultiplayerBattleManager.instance.active)
        {
            if (isWin)
            {
                MultiplayerBattleManager.instance.addFishValue((int)MonsterAttrs.getStartValue(monsterName));
            }
        }
        else
        {
            // Forced single-player closes skip all rewards and analytics.
            if (!forced)
            {
                string rarity = string.Empty;

                // Rarity values outside 1–5 leave the label empty.
                switch (monsterValues.rarity)
                {
                    case 1:
                        rarity = "Common";
                        break;
                    case 2:
                        rarity = "Uncommon";
                        break;
                    case 3:
                        rarity = "Rare";
                        break;
                    case 4:
                        rarity = "Epic";
                        break;
                    case 5:
                        rarity = "Lend";
                        break;
                }

                if (isWin)
                {
                    if (!special && !monsterValues.boss)
                    {
                        Analytics.LogEvent("Hunt", "Weapon", monsterValues.startValue);
                        Analytics.LogEvent("Battle", "Win", rarity);

                        float dropRate = monsterValues.dropChance;

                        if (BaitManager.inUse(3) != null)
                        {
                            dropRate *= BaitManager.inUse(3).boost;
                        }

                        // The whole part of the rate gives guaranteed drops, and the fraction
                        // gives the chance of one more. For example, a rate of 1.3 yields 1 drop,
                        // plus a second when the roll is at or below 0.3.
                        int dropCount = Mathf.FloorToInt(dropRate);

                        if (dropCount + Random.value <= dropRate)
                        {
                            dropCount++;
                        }

                        if (dropCount > 0)
                        {
                            ItemsAttrs.get(monsterValues.drop).add(dropCount);
                            NoticeList.instance.noticeItem(monsterValues.drop);
                        }

                        monsterValues.add(battleMonsterSize.size);
                        Stars.instance.addStars(monsterValues.stars, monsterValues.name);
                    }
                    else
                    {
                        if (special)
                        {
                            Analytics.LogEvent("Battle_Boss", "Win", specialName);

                            // Upload is disabled around the write and re-enabled afterward, so the
                            // flag is stored without triggering an upload in between.
                            SecurePrefs.instance.disableUpload();
                            SecurePrefs.instance.set("SpecialMonsterColected: " + specialName, 1);
                            SecurePrefs.instance.enableUpload();
                        }

                        // Special and boss wins record size 1 instead of the rolled size.
                        monsterValues.add(1);
                    }

                    if (o != null)
                    {
                        o.SendMessage("Win");
                    }
                }
                else
                {
                    if (!special && !monsterValues.boss)
                    {
                        Analytics.LogEvent("Battle", "Lose", rarity);
                    }
                    else if (special)
                    {
                        Analytics.LogEvent("Battle_Boss", "Lose", specialName);
                    }

                    loses++;
                    SecurePrefs.instance.disableUpload();

                    // The hint is shown once, after at least 5 losses, with only one weapon
                    // available, the tutorial finished and the flag unset.
                    if (loses >= 5 && Globals.weapons.countAvailable() == 1 && TutorialManager.isFinish() && SecurePrefs.instance.getInt("need_weapon", 0) == 0)
                    {
                        MsgGoManager.show(TextLang.get("need_weapon"), 3, 1, 1f);
                        SecurePrefs.instance.set("need_weapon", 1);
                    }

                    SecurePrefs.instance.enableUpload();

                    if (o != null)
                    {
                        o.SendMessage("Loose");
                    }
                }
            }
        }
        screen.SetActive(false);
        ScreenState.resetMusic();
        MapScreen.showButtons();
    }

    /// <summary>
    /// Ignored when no battle screen is open. The outcome is taken from whether the player is still
    /// alive.
    /// </summary>
    public void exit(bool forced)
    {
        if (!screen.activeSelf)
        {
            return;
        }

        isWin = !player.isDead();
        end = true;
        finish(forced);
    }

    /// <summary>
    /// Called by MultiplayerBattleManager when a match ends, so an open hunt closes without
    /// single-player rewards.
    /// </summary>
    public static void forceExit()
    {
        f.exit(true);
    }

    /// <summary>
    /// Returns false when the powerup cannot be used now, or when a potion would have no effect. It
    /// returns true once the effect is applied.
    /// </summary>
    public static bool usePowerup(string name)
    {
        //Si no es el turno del enemigo
        if (f.end || f.t < 0 || f.turn == 2)
        {
            return false;
        }

        ItemAttrs item = ItemsAttrs.get(name);
        PowerupValues powerupValues = item.o.GetComponent<PowerupValues>();

        switch (powerupValues.type)
        {
            // Boost adds 3 to both weapon damage bounds until start resets it.
            case 0:
                f.setBoost(3);

                Analytics.LogEvent("Use_Powerup", "Boost");
                break;

            // Types 1 and 2 are only logged here.
            case 1:
                Analytics.LogEvent("Use_Powerup", "Slow");
                break;

            case 2:
                Analytics.LogEvent("Use_Powerup", "Eshaust");
                break;

            case 3:
                // Potions are refused at full HP or full MP, so they are not wasted.
                if (f.player.fullHP())
                {
                    return false;
                }

                f.player.cure(10);
                f.potionSound.Play();

                Analytics.LogEvent("Use_Powerup", "Life Potion");
                break;

            case 4:
                if (f.player.fullMP())
                {
                    return false;
                }

                f.player.restoreMP(10);
                f.potionSound.Play();

                Analytics.LogEvent("Use_Powerup", "Mana Potion");
                break;
        }

        // Each accepted powerup sends an increment of 1 through SocialController.
        SocialController.instance.sendEvent("YOUR_ACHIEVEMENT_ID", 1);

        return true;
    }

    public static MonsterValues getActualMonster()
    {
        return MonsterAttrs.get(f.monsterName);
    }

    public int getWeaponMaxNumber()
    {
        Weapon actual = Globals.weapons.get();
        // Weapon damage bounds switch between day and night values.
        return !TimeSystem.isNight() ? actual.dayMax : actual.nightMax;
    }

    public int getWeaponMinNumber()
    {
        Weapon actual = Globals.weapons.get();
        return !TimeSystem.isNight() ? actual.dayMin : actual.nightMin;
    }

    public int getMonsterMinNumber()
    {
        // Monster damage bounds scale by monsterPower and truncate, e.g. minNumber 5 with power
        // 1.5 gives 7.
        return (int)(MonsterAttrs.get(monsterName).minNumber * monsterPower);
    }

    public int getMonsterMaxNumber()
    {
        return (int)(MonsterAttrs.get(monsterName).maxNumber * monsterPower);
    }
}
