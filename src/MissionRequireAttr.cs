/*
 * Describes one thing a mission asks for: a quantity of an item or of a monster. A monster also
 * needs a size record of at least minSize, and process removes the quantity from the player's
 * stock.
 */
using UnityEngine;

[System.Serializable]
public class MissionRequireAttr
{
	public RequireType type;
	public string name;
	public int quantity;
	public float minSize;

	// How many of them the player has now
	public int count()
	{
		if (type == RequireType.Item)
			return ItemsAttrs.get(name).count;
		return MonsterAttrs.get(name).quantity;
	}

	public bool valid()
	{
		if (type == RequireType.Monster && MonsterAttrs.get(name).sizeRecord < minSize)
			return false;
		return count() >= quantity;
	}

	public void process()
	{
		if (type == RequireType.Item)
			ItemsAttrs.get(name).add(-quantity);
		else
			MonsterAttrs.get(name).sub(quantity);
	}
}
