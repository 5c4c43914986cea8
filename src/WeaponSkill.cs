[System.Serializable]
public class WeaponSkill {
	public string name; //Text key
	public int mana; //MP cost
	public float accuracy; //Chance to hit
	public EffectType effect;
	public int effectLevel;
}
