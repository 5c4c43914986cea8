/*
 * Inspector data for one weapon: identity, price, unlock rank, day and night damage ranges and two
 * skills, with available set at runtime by Weapons. getDamage scales the ranges by a skill's
 * over-damage bonus.
 */
using UnityEngine;

[System.Serializable]
public class StrokeAnimType
{
	public int n;
}

public class Weapon : MonoBehaviour {
	public string name;
	public string showName;
	public int id;
	public Sprite sprite;
	[System.NonSerialized]
	public bool available;
	public bool specialMoney;
	public int value;
	public int dayMin;
	public int dayMax;
	public int nightMin;
	public int nightMax;
	public int rank;
	public int minRank;
	public StrokeAnimType strokeAnim;
	public TextLang desc;
	public WeaponSkill primary;
	public WeaponSkill secondary;
	public float criticalChance = 0.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void getDamage(WeaponSkill skill, out int dayMin, out int dayMax, out int nightMin, out int nightMax)
	{
		float factor = 1.0f + EffectTypesAttrs.instance.getOverDamage(skill.effect, skill.effectLevel);
		// Rounds up after scaling: a factor of 1.25 turns a dayMin of 10 into 13.
		dayMin = Mathf.CeilToInt(factor * this.dayMin);
		dayMax = Mathf.CeilToInt(factor * this.dayMax);
		nightMin = Mathf.CeilToInt(factor * this.nightMin);
		nightMax = Mathf.CeilToInt(factor * this.nightMax);
	}
}
