/*
 * Plays the game through the Start host. A test makes a Start, optionally seeded with prefs lines
 * in the tab-separated form that PlayerPrefs.Save writes, passes Run a script of commands such as
 * tap, click, wait and screen, and checks the text that Run returns. Screen dumps print
 * "Name.field: value" lines, analytics events print as lines of their own, and Saved returns the
 * stored prefs in the same tab-separated form. The helpers build newline-separated scripts so that
 * one string can stand for a whole purchase or fight. The last test skips the host and drives one
 * BattleEntity directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Start;

// Battles, monsters, potions and rank, played from the start.
public class BattleTests
{
	const string Map = "tap MenuManager goMapMenu World";

	// Attacks with the primary skill n times, each followed by the monster's turn; then the end shows.
	static string Attacks(int n)
	{
		// Attacks(2), for example, gives two pairs of "tap MonsterCatchManager attack true" and
		// "wait 4", then "wait 3": five commands in all.
		return string.Concat(Enumerable.Repeat("tap MonsterCatchManager attack true\nwait 4\n", n)) + "wait 3";
	}

	static string Fight(string spot, int n)
	{
		// Clicks a map spot and waits 1.2 before the first attack, the same wait the tests use
		// before reading a fresh battle.
		return "click " + spot + "\nwait 1.2\n" + Attacks(n);
	}

	static string Buy(string item, int n = 1)
	{
		// goDirect 2,3,0 opens the shop page that sells these items; Buy("PowerBoost", 2) taps
		// ShopPowerBoost add twice and then goes back to the map.
		return "tap MenuManager goDirect 2,3,0\n" + string.Concat(Enumerable.Repeat("tap Shop" + item + " add\n", n)) + Map;
	}

	[Fact]
	public void BattleShowsBothSidesTheMonsterAnswersAndAWinPaysOut()
	{
		Start s = Seeded();
		// Each secondary attack costs 4 mana, so three of them take mp from 12 to 0, and the
		// fourth is refused with "Not enough mana".
		string fire = "tap MonsterCatchManager attack false\nwait 5";
		string o = s.Run(Map, "click TrollCave", "wait 1.2", "screen", fire, fire, fire, "screen", "tap MonsterCatchManager attack false", "screen",
			Attacks(20), "tap MenuManager goDirect 3,4,0", "screen");
		Assert.Contains("BattlePlayer.hp: 31/31", o);
		Assert.Contains("BattlePlayer.mp: 12/12", o);
		Assert.Contains("BattleEnemy.hp: 36/36", o);
		Assert.Contains("PrimarySkill.name: Slash", o);
		Assert.Contains("SecondarySkill.mana: 4", o);
		Assert.Contains("BattleLog.text: Troll ", o); // its answer: a hit, a critical or a miss
		Assert.Contains("BattlePlayer.mp: 0/12", o);
		Assert.Contains("MsgText: Not enough mana", o);
		// Twenty primary attacks win against the troll, and goDirect 3,4,0 then opens the screen
		// that lists the drop.
		Assert.Contains("[firebase] Battle item_name=Epic item_category=Win", o);
		Assert.Contains("StarsText: 12/70", o);
		Assert.Contains("DropArtifact.count: 1", o);
		Assert.Contains("I\tM3.q=\t1", s.Saved());
		Assert.Equal("", s.error);
	}

	[Fact]
	public void PowerupsBoostTheSkillsAndPotionsAreRefusedWhenFull()
	{
		Start s = Seeded();
		string o = s.Run(Buy("LifePotion"), Buy("ManaPotion"), Buy("PowerBoost", 2), "click TrollCave", "wait 1.2",
			"tap UseLifePotion use", "tap UseManaPotion use", "tap UsePowerBoost use", "tap UsePowerBoost use", "screen",
			"tap MonsterCatchManager attack false", "wait 4", "tap UseManaPotion use", "screen");
		Assert.Contains("PrimarySkill.damage: 8-11", o);
		Assert.Contains("UsePowerBoost.count: 1", o);
		Assert.Contains("refused", o);
		// Both potions are tapped while hp and mp are full, so each count stays at 1; the mana
		// potion is taken only after the secondary attack spends 4 mana, which brings its count to
		// 0 and mp back to 12/12.
		Assert.Contains("UseLifePotion.count: 1", o);
		Assert.Contains("UseManaPotion.count: 0", o);
		Assert.Contains("BattlePlayer.mp: 12/12", o.Substring(o.IndexOf("Mana Potion")));
	}

	[Fact]
	public void SellingPaysQuantityTimesValueAndTheBestiaryHidesUnknowns()
	{
		Start s = Seeded("I\tM0.q=\t3", "I\tM0.k=\t1", "I\tM5.k=\t1");
		string o = s.Run("tap MenuManager goDirect 3,2,0", "screen", "tap MonsterSlime remove", "screen");
		// Three slimes sell for 300 together, 100 each, and the sale lifts the starting 12,000
		// money to 12300 and the saved M0.q= to 0.
		Assert.Contains("MonsterSlime.sellPrice: 300", o);
		Assert.Contains("MonsterGoblin.view.name: ???", o);
		Assert.Contains("MonsterGoblin.unknown: ???", o);
		Assert.Contains("MonsterMinotaur.boss: Dungeon level: 1", o);
		Assert.Contains("MoneyChangeText: +300", o);
		Assert.Contains("I\tM0.q=\t0", s.Saved());
		Assert.Contains("I\tmoney\t12300", s.Saved());
	}

	[Fact]
	public void ANewMonsterShowsItsCardOnce()
	{
		Start s = Seeded();
		string o = s.Run(Map, Fight("SlimeNest", 6), "screen", "tap MonsterFound SetActive false", Fight("SlimeNest", 6), "screen");
		Assert.Equal(1, Count(o, "FoundMonster.name: Slime"));
		Assert.Equal(1, Count(o, "Monster_discovered item_name=Slime"));
	}

	[Fact]
	public void RankUpShowsTheMessageRaisesHpAndClassViewShowsWhatIsLeft()
	{
		Start s = Seeded("I\trank\t1", "I\tstars-int\t68");
		string o = s.Run(Map, Fight("SlimeNest", 6), "tap ClassViewManager show", "screen", "tap MsgManager hide", "click SlimeNest", "wait 1.2", "screen");
		Assert.Contains("MsgText: Rank up!", o);
		Assert.Contains("Rank: 2", o);
		// From 68 stars at rank 1, one slime win reaches rank 2 and leaves 1 star of the 90 the
		// next rank needs, so ClassView shows 90 - 1 = 89; max hp and mp each rise by 1 over the
		// 31/31 and 12/12 of the first test.
		Assert.Contains("StarsText: 1/90", o);
		Assert.Contains("ClassView.toNext: 89", o);
		Assert.Contains("ClassView.next: XP to the next rank", o);
		Assert.Contains("BattlePlayer.hp: 32/32", o);
		Assert.Contains("BattlePlayer.mp: 13/13", o);
	}

	[Fact]
	public void APotionCountsDownAndFreesItsGroup()
	{
		Start s = Seeded();
		string o = s.Run(Buy("NightPotion", 2), Buy("DayPotion", 2), "tap UseDayPotion use", "tap UseNightPotion use", "tap UseNightPotion use",
			"tap UseDayPotion use", "tap UseNightPotion use", "screen", "sleep 4.5", "wait 0.2", "screen", "tap UseNightPotion use");
		// day refused at day, night refused at night, night refused while the day potion's group is busy, then freed
		Assert.Equal(2, Count(o, "Use_Potion item_name=Night"));
		Assert.Equal(1, Count(o, "Use_Potion item_name=Day"));
		// The first screen shows the running potion with 2 seconds left; after 4.5 more seconds it
		// has run out, so the second screen has no counter and the last night potion is taken.
		Assert.Contains("PotionCounter.time: 0:02", o);
		Assert.Equal(1, Count(o, "PotionCounter.time"));
	}

	[Fact]
	public void TheDropPotionMultipliesTheDrop()
	{
		Start s = Seeded();
		// With the drop potion active, the same troll win drops 2 artifacts, twice the 1 of the
		// first test.
		string o = s.Run(Buy("LuckyPotion"), "tap UseLuckyPotion use", Fight("TrollCave", 20), "tap MenuManager goDirect 3,4,0", "screen");
		Assert.Contains("DropArtifact.count: 2", o);
	}

	[Fact]
	public void FiveLossesWithOneWeaponHintOnceAndExitEndsWithoutReward()
	{
		Start s = Seeded();
		string loss = Fight("PhoenixTile(Clone)", 8);
		string o = s.Run(Buy("LegendPotion"), "tap UseLegendPotion use", "wait 11", loss, loss, loss, loss, "screen", loss, "screen",
			"tap MsgGoManager go", Map, loss, "screen", "click PhoenixTile(Clone)", "wait 1.2", "tap MonsterCatchManager exit true", "wait 2", "screen");
		// Each loss is eight attacks at the phoenix tile; over six losses the new-weapon hint
		// shows only once, and leaving the last battle through exit shows no enemy afterwards and
		// gives no win.
		Assert.Equal(6, Count(o, "item_name=Lend item_category=Lose"));
		Assert.Equal(1, Count(o, "MsgGoText: Buy a new weapon"));
		Assert.Contains("I\tneed_weapon\t1", s.Saved());
		Assert.DoesNotContain("category=Win", o);
		Assert.DoesNotContain("BattleEnemy.hp", o.Substring(o.LastIndexOf("MsgGoText")));
	}

	// Water heals the eel on its turn; thunder goes on hurting after the storm bird's hit.
	[Fact]
	public void WaterAndThunderMonstersUseTheirEffects()
	{
		string[] p = Parts(Seeded().Run(Map, "click EelPond", "wait 1.2", "tap MonsterCatchManager attack true", "wait 0.6", "screen", "--", "wait 3.4", "screen"));
		// The primary attack leaves the eel at 11/16; on its turn water heals it by 1 to 12/16
		// without hurting the player.
		Assert.Contains("BattleEnemy.hp: 11/16", p[0]);
		Assert.Contains("BattleEnemy.hp: 12/16", p[1]);
		Assert.Contains("BattlePlayer.hp: 31/31", p[1]);
		string o = Seeded().Run(Map, "click StormPeak", "wait 1.2", "tap MonsterCatchManager attack true", "wait 4", "screen");
		Assert.Contains("BattleLog.text: Storm bird -2", o);
		Assert.Contains("BattlePlayer.hp: 28/31", o);
	}

	[Fact]
	public void TheTopRankCapsTheStars()
	{
		Start s = Seeded("I\trank\t8", "I\tstars-int\t319");
		string o = s.Run(Map, Fight("SlimeNest", 6), Fight("SlimeNest", 6), "tap ClassViewManager show", "screen");
		Assert.Contains("Rank: 9", o);
		Assert.Contains("StarsText: 370/370", o);
		Assert.Contains("ClassView.top: Top rank", o);
		Assert.DoesNotContain("ClassView.next", o);
		Assert.Equal(1, Count(o, "EVENT_ID_XP_EARNED"));
	}

	[Fact]
	public void MonsterMenuHintsWaitForTheRank()
	{
		string open = string.Concat(Enumerable.Repeat("tap MenuManager goDirect 3,2,0\ntap MenuManager goMainMenu\n", 40));
		Start low = Seeded("I\trank\t2");
		low.Run(open);
		Assert.DoesNotContain("MenuHint", low.Saved());
		Start high = Seeded("I\trank\t4");
		high.Run(open);
		Assert.Contains("I\tMonstersMenuHint\t1", high.Saved());
		Assert.Contains("I\tMonstersMenuHint2\t1", high.Saved());
	}

	[Fact]
	public void EffectsHitTickSleepWeakenAndHeal()
	{
		Engine.Reset();
		EffectTypesAttrs a = new GameObject("Effects").AddComponent<EffectTypesAttrs>();
		// Each EffectType gets the power stored at its numeric value, with accuracy 1 and exactly
		// two turns, so every effect lands and lasts two turns.
		float[] power = { 0, 0.5f, 0.2f, 0.1f, 0.1f, 0.25f, 0.2f, 0, 0.5f };
		a.effects = System.Array.ConvertAll((EffectType[])System.Enum.GetValues(typeof(EffectType)), t => new Effect { effect = t,
			levels = new[] { new EffectAttrs { power = power[(int)t], accuracy = 1, minTurns = 2, maxTurns = 2 } } });
		BattleEntity e = new GameObject("Entity").AddComponent<BattleEntity>();
		e.hpText = e.gameObject.AddComponent<Text>();
		e.build(100, 10, 10);
		Assert.Equal(15, e.damage(10, 10, 0, EffectType.Super, 0, null));
		Assert.False(e.isEffectTurn());
		Assert.Equal(12, e.damage(10, 10, 0, EffectType.Fire, 0, null));
		e.nextTurn();
		e.nextTurn();
		e.nextTurn();
		Assert.Equal(69, e.hp); // 100 - 15 - 12 - 2 poison ticks of 2
		Assert.True(e.isEntityTurn());
		e.damage(10, 10, 0, EffectType.Ice, 0, null);
		Assert.False(e.isEntityTurn());
		Assert.Equal(13, e.damage(10, 10, 0, EffectType.None, 0, null));
		e.nextTurn();
		e.nextTurn();
		Assert.True(e.isEntityTurn());
		Assert.Equal(10, e.damage(10, 10, 0, EffectType.None, 0, null));
		e.damage(0, 10, 0, EffectType.Dark, 0, null);
		Assert.False(e.isEntityTurn());
		Assert.Equal(36, e.hp);
		e.selfEffect(0, 10, EffectType.Water, 0, null);
		Assert.Equal(41, e.hp);
		e.selfEffect(0, 10, EffectType.Earth, 0, null);
		Assert.Equal(52, e.hp);
		Assert.Equal("52/100", e.hpText.text);
	}
}
