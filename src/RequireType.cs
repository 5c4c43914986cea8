/// <summary>
/// Tells whether a mission require counts items or monsters.
/// </summary>
public enum RequireType
{
	Item,
	Monster
}
