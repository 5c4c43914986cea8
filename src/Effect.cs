using UnityEngine;

[System.Serializable]
public class Effect {
	public EffectType effect; //Type of Effect
	public Sprite sprite; //Icon
	public EffectAttrs[] levels; //Effects levels
	public bool repeat; //Allow repetition of the effect
	/// <summary>
	/// Multiplied into overdamage only for Super and Fire.
	/// </summary>
	public float damageFactor = 1f; //Override factor
	public float poisonFactor = 1f; //Override factor
}
