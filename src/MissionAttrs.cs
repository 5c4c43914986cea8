/*
 * Holds mission data, including an optional special monster, and fills in the reward in one of two
 * ways. update derives a missing value from what the requires are worth. generate builds a
 * one-monster hunt from a seed. worth adds up each require's item value, or its monster's start
 * value, times its quantity. rewardValue turns that sum into a premium amount through
 * Money.getCoins, at least 1, or into money through Money.normalize.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MissionAttrs : MissionGenericAttrs
{
	public string specialMonster;
	public string specialMonsterName;
	public float specialMonsterPower = 1;
	public float specialMonsterLife = 1;

	// A reward left at 0 is derived from what the requires are worth
	public void update()
	{
		if (reward == null)
			reward = new MissionRewardAttr();
		// A value of 0 or below counts as unset; a positive value stays as authored.
		if (reward.value <= 0)
			reward.value = rewardValue(reward.coin, worth());
	}

	float worth()
	{
		float w = 0;
		// Null entries add nothing, but a null requires array throws here.
		foreach (MissionRequireAttr r in requires)
		{
			if (r == null)
				continue;
			if (r.type == RequireType.Item)
				w += ItemsAttrs.get(r.name).value * r.quantity;
			else
				w += MonsterAttrs.get(r.name).startValue * r.quantity;
		}
		return w;
	}

	static int rewardValue(bool coin, float w)
	{
		if (coin)
			return Mathf.Max(1, (int)Money.getCoins((int)w));
		return Money.normalize(w);
	}

	// Monsters worth about valueAmount; the reward is their worth times valueFactor
	public static MissionAttrs generate(int seed, float valueAmount, float valueFactor)
	{
		// With the same seed and the same monster list, the same monster is picked.
		System.Random rnd = new System.Random(seed);
		List<MonsterValues> list = new List<MonsterValues>();
		foreach (MonsterValues v in MonsterAttrs.attrs.monstersAttrs)
			if (!v.boss && v.know)
				list.Add(v);
		// When no non-boss monster is known yet, any non-boss monster may be picked; with none at
		// all the list stays empty and list[rnd.Next(0)] throws.
		if (list.Count == 0)
			foreach (MonsterValues v in MonsterAttrs.attrs.monstersAttrs)
				if (!v.boss)
					list.Add(v);
		MonsterValues monster = list[rnd.Next(list.Count)];

		MissionAttrs m = new MissionAttrs();
		m.nameText = "random_name";
		m.text = "random_desc";
		MissionRequireAttr r = new MissionRequireAttr();
		r.type = RequireType.Monster;
		r.name = monster.name;
		// For example, valueAmount 250 and startValue 40 give round(6.25) = 6. A startValue below
		// 1 counts as 1, and the quantity is never below 1.
		r.quantity = Mathf.Max(1, Mathf.RoundToInt(valueAmount / Mathf.Max(1, monster.startValue)));
		m.requires = new MissionRequireAttr[] { r };
		m.reward = new MissionRewardAttr();
		m.reward.value = rewardValue(false, m.worth() * valueFactor);
		return m;
	}
}
