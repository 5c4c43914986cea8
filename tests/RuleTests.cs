/*
 * Checks game rules directly on components rather than playing from the start, with most tests
 * resetting the engine and building only the objects they need. Parallel runs are turned off for
 * the assembly because the engine is reset and filled through static calls.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules the jobs rest on, run in a fresh engine scene each.
public class RuleTests
{
	/// <summary>
	/// Creates a GameObject with the given name and returns the new component of type T on it.
	/// </summary>
	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void CanAddCapsByMaxCountWithoutRankLimit()
	{
		ItemAttrs item = new ItemAttrs { count = 98 };
		// With no rank limit the cap is a count: 98 + 1 = 99 passes, 98 + 2 = 100 fails, and 98 −
		// 99 = −1 fails too.
		Assert.True(item.canAdd(1));
		Assert.False(item.canAdd(2));
		Assert.False(item.canAdd(-99));
	}

	[Fact]
	public void CanAddCapsGlobalCountByRankWithRankLimit()
	{
		Engine.Reset();
		Engine.BeginScene();
		Stars stars = Make<Stars>("Stars");
		Engine.EndScene();
		// Rank 1 picks rankLimit[1] = 2, and globalCount 2 + 1 = 3 exceeds it.
		stars.rank = 1;
		ItemAttrs item = new ItemAttrs { rankLimit = new[] { 0, 2, 5 }, count = 0, globalCount = 2 };
		Assert.False(item.canAdd(1));
		// Rank 2 raises the cap to 5: 2 + 3 passes, while 2 + 4 = 6 does not.
		stars.rank = 2;
		Assert.True(item.canAdd(3));
		Assert.False(item.canAdd(4));
	}

	[Fact]
	public void EffectsInterpolateAndScale()
	{
		Engine.Reset();
		EffectTypesAttrs e = Make<EffectTypesAttrs>("Effects");
		e.effects = new[] {
			new Effect { effect = EffectType.Fire, damageFactor = 2f, poisonFactor = 0.5f, levels = new[] {
				new EffectAttrs { power = 0.2f, accuracy = 0.5f, minTurns = 2, maxTurns = 3 },
				new EffectAttrs { power = 0.4f, accuracy = 1f, minTurns = 3, maxTurns = 5 } } },
			new Effect { effect = EffectType.Earth, levels = new[] { new EffectAttrs { power = 0.25f } } },
			new Effect { effect = EffectType.Ice, levels = new[] { new EffectAttrs { power = 0.2f } } },
		};
		// Halfway from level 0 to level 1: power 0.2→0.4 gives 0.3, accuracy 0.5→1 gives 0.75, min
		// turns 2→3 gives 2.5 kept as 2, and max turns 3→5 gives 4.
		EffectAttrs mid = e.get(EffectType.Fire, 0, 0.5f);
		Assert.Equal(0.3f, mid.power, 3);
		Assert.Equal(0.75f, mid.accuracy, 3);
		Assert.Equal(2, mid.minTurns);
		Assert.Equal(4, mid.maxTurns);
		// At the last level there is no next level to move toward, so 0.5 leaves power at 0.4.
		Assert.Equal(0.4f, e.get(EffectType.Fire, 1, 0.5f).power, 3);
		// Over damage is power times damageFactor, 0.4 × 2, and poison is 0.2 × 0.5; Ice, with no
		// factors set, gives none.
		Assert.Equal(0.8f, e.getOverDamage(EffectType.Fire, 1), 3);
		Assert.Equal(0.1f, e.getPoisonDamage(EffectType.Fire, 0), 3);
		Assert.Equal(0f, e.getOverDamage(EffectType.Ice, 0));
		// Earth power 0.25 raises 10 HP to 12.5, which comes out as 13; Ice leaves it at 10.
		Assert.Equal(13, e.getHP(EffectType.Earth, 0, 10));
		Assert.Equal(10, e.getHP(EffectType.Ice, 0, 10));
		Assert.Equal(0.3f, e.getWeakness(EffectType.Ice, 0), 3);
		// Dark has no entry, yet it counts as sleep.
		Assert.True(e.isSleep(EffectType.Dark));
		Assert.False(e.isSleep(EffectType.Fire));
	}

	[Fact]
	public void MonsterStatsDeriveFromRarityAndRank()
	{
		Engine.Reset();
		Engine.BeginScene();
		MonsterAttrs attrs = Make<MonsterAttrs>("Monsters");
		MonsterValues wolf = Make<MonsterValues>("Wolf");
		MonsterValues crab = Make<MonsterValues>("Crab");
		wolf.rarity = 1; wolf.rank = 2; wolf.addMaxHP = 5;
		crab.rarity = 2; crab.rank = 0; crab.overrideDrop = "Artifact"; crab.addDropChance = 0.3f;
		MonsterRankAttrs[] ranks = { new MonsterRankAttrs(), new MonsterRankAttrs(), new MonsterRankAttrs { addStars = 1, addMaxHP = 1 } };
		attrs.monstersAttrs = new[] { wolf, crab };
		attrs.monsterRarityAttrs = new[] {
			new MonsterRarityAttrs { maxHP = 100, stars = 2, value = 10, dropChance = 0.1f, ranks = ranks },
			new MonsterRarityAttrs { maxHP = 200, stars = 4, value = 60, dropChance = 0.6f, ranks = ranks },
		};
		// Values are set before EndScene, and the derived stats are read after it.
		Engine.EndScene();
		Assert.Equal(146, wolf.maxHP);
		Assert.Equal(9, wolf.stars);
		Assert.Equal(30, wolf.startValue);
		Assert.Equal("Key", wolf.drop);
		Assert.Equal(0.3f, wolf.dropChance, 3);
		// Crab has rarity 2 and rank 0 and takes the second entry's 200 HP unchanged, so rarity
		// counts from 1; its override drop replaces the default Key.
		Assert.Equal(200, crab.maxHP);
		Assert.Equal("Artifact", crab.drop);
		Assert.Equal(0.3f, crab.dropChance, 3);
	}
}
