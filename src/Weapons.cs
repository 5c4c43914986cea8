/*
 * Owns the weapon list, the selected index and a name lookup built in Awake. Queries count or
 * inspect only available weapons, and getMax picks the night or day maximum from TimeSystem.
 * Availability flags and the selection persist by array index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapons : SaveLoad
{   
	public Weapon[] weapons;
	public int actual; 
	private Dictionary<string, Weapon> weaponsHash;
	private bool loaded;

	public void Awake()
	{
		weaponsHash = new Dictionary<string, Weapon>();
		for (int i = 0; i < weapons.Length; i++)
			weaponsHash[weapons[i].name] = weapons[i];
	}

	public override void Start()
	{
		base.Start();
	}

	public void select(int i)
	{    
		actual = i;
	}

	public Weapon get()
	{        
		return weapons[actual];
	}

	public Weapon get(string name)
	{
		return weaponsHash[name];
	}

	public int getMax()
	{
		if (TimeSystem.isNight())
			return weapons[actual].nightMax;
		else
			return weapons[actual].dayMax;
	}    

	public int countAvailable()
	{
		int count = 0;
		foreach (Weapon w in weapons)
		{
			if (w.available)
				count++;
		}
		return count;
	}

	public int maxRank()
	{
		int max = 0;
		foreach (Weapon w in weapons)
		{
			if (w.available)
				max = Mathf.Max(max, w.rank);
		}
		return max;
	}

	public bool hasRank(int rank)
	{
		for (int i = 0; i < weapons.Length; i++){
			if (weapons[i].available && weapons[i].rank == rank)
				return true;
		}
		return false;
	}

	public bool hasSword(int id)
	{
		for (int i = 0; i < weapons.Length; i++){
			if (weapons[i].available && weapons[i].id == id)
				return true;
		}
		return false;
	}

	public override void save()
	{
		if (!loaded)
			return;
		SecurePrefs.instance.disableUpload();
		for(int i = 0; i < weapons.Length; i++)
		{
			// Keys use the array index, so reordering weapons shifts which ones are unlocked.
			SecurePrefs.instance.set("weapon"+i+".a=", weapons[i].available ? 1 : 0);
		}
		SecurePrefs.instance.set("actual_weapon=", actual);
		SecurePrefs.instance.enableUpload();
	}

	public override void load()
	{
		SecurePrefs.instance.disableUpload();
		for(int i = 0; i < weapons.Length; i++)
		{
			// With no stored value, only the first weapon starts available.
			weapons[i].available = SecurePrefs.instance.getInt("weapon" + i +".a=", i == 0 ? 1 : 0) == 1 ? true : false;
		}
		// Clamped so a negative stored value selects weapon 0.
		actual = Mathf.Max(0, SecurePrefs.instance.getInt("actual_weapon="));
		SecurePrefs.instance.enableUpload();
		loaded = true;
	}
}
