[System.Serializable]
public class EffectAttrs {
	public float power; //Strength, read by EffectTypesAttrs
	public float accuracy; //Chance to apply the effect
	public int minTurns; //Shortest duration
	public int maxTurns; //Longest duration
}
