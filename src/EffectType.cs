/// <summary>
/// Kinds of battle effect; None means no effect is applied or running.
/// </summary>
public enum EffectType {
	None, Super, Fire, Poison, Thunder, Earth, Ice, Dark, Water
}
