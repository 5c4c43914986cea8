using System.Collections.Generic;
using UnityEngine;

// Where monsters live on the hunting map: areas of tiles, each with the monsters found there.
public class MonsterMap : MonoBehaviour
{
	[System.Serializable]
	public class Area
	{
		public int i;
		public int j;
		public int lines = 1;
		public int cols = 1;
		public string[] monsters;
	}

	public Area[] areas;

	static MonsterMap current;

	void OnEnable()
	{
		current = this;
	}

	// Names of the monsters living on tile (i, j) of the current hunting map; null when none.
	public static List<string> getMonsters(int i, int j)
	{
		if (current == null)
			return null;
		List<string> l = null;
		foreach (Area a in current.areas)
		{
			if (i >= a.i && i < a.i + a.lines && j >= a.j && j < a.j + a.cols && a.monsters.Length > 0)
			{
				if (l == null)
					l = new List<string>();
				l.AddRange(a.monsters);
			}
		}
		return l;
	}
}
