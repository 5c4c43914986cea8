/*
 * Singleton that tracks each NPC's mission progress. getMission serves the designed missions in
 * order. Once they run out, it serves a random mission built from the NPC's seed, cached until
 * anotheMission reseeds it. process completes the current mission and advances; progress,
 * acceptance and seeds persist per NPC index.
 */
using UnityEngine;

public class NPCS : SaveLoad
{
	static public NPCS instance;
	public NPC[] npcs;
	public int actualNPC;
	private bool loaded;

	void Awake()
	{
		instance = this;
	}

	public void process(int npc)
	{
		MissionAttrs m = getMission(npc);
		if (m == null)
			return;
		m.process();
		// Advancing to missions.Length is allowed and switches getMission to the random mission;
		// after that, each completion reseeds instead of advancing.
		if (npcs[npc].actualMission < npcs[npc].missions.Length)
			npcs[npc].actualMission++;
		else
			anotheMission(npc);
		npcs[npc].accept = false;
	}

	public bool valid(int npc)
	{
		MissionAttrs m = getMission(npc);
		if (m == null)
			return false;
		// The forceMissionPass global bypasses the mission's own check.
		if (!Globals.get().forceMissionPass)
			return m.valid();
		else
			return true;
	}

	public MissionAttrs getMission(int npc)
	{
		if (npcs[npc].actualMission >= npcs[npc].missions.Length){
			if (!npcs[npc].hasRngMission)
			{
				// Generated once per seed; hasRngMission caches the result until anotheMission or
				// load clears the flag.
				npcs[npc].rngMission = MissionAttrs.generate(npcs[npc].rngSeed, npcs[npc].valueAmmount, npcs[npc].valuefactor); 
				npcs[npc].hasRngMission = true;
			}
			return npcs[npc].rngMission;
		}
		MissionAttrs m = npcs[npc].missions[npcs[npc].actualMission];
		m.update();
		return m;
	}

	public bool getSpecialMonster(string monster, out string name, out float power, out float life)
	{
		name = string.Empty;
		power = 1;
		life = 1;
		for(int i = 0; i < npcs.Length; i++)
		{
			MissionAttrs m = getMission(i);
			// Matches only an accepted mission that is not yet valid; with no match the outs keep
			// an empty name and a power and life of 1.
			if (m.specialMonster != null && 
				m.specialMonster.Equals(monster) &&
				!m.valid() && npcs[i].accept)
			{
				name = m.specialMonsterName;
				power = m.specialMonsterPower;
				life = m.specialMonsterLife;
				return true;
			}
		}
		return false;	
	}

	public bool anyMission(int npc)
	{
		return true;
	}

	public void anotheMission(int npc)
	{
		npcs[npc].accept = false;
		npcs[npc].hasRngMission = false;
		npcs[npc].rngSeed = Random.Range(0, 9999999);
	}

	public override void save()
	{
		if (!loaded)
			return;
		SecurePrefs.instance.disableUpload();
		for(int i = 0; i < npcs.Length; i++)
		{
			// Keys carry the array index, so reordering npcs pairs saved progress with different
			// NPCs.
			SecurePrefs.instance.set("actualMission" + i, npcs[i].actualMission);
			SecurePrefs.instance.set("accept" + i, npcs[i].accept ? 1 : 0);
			SecurePrefs.instance.set("missionSeed" + i, npcs[i].rngSeed);
		}
		SecurePrefs.instance.enableUpload();
	}

	public override void load()
	{
		SecurePrefs.instance.disableUpload();
		for(int i = 0; i < npcs.Length; i++)
		{
			npcs[i].actualMission = SecurePrefs.instance.getInt("actualMission" + i, 0);
			npcs[i].accept = SecurePrefs.instance.getInt("accept"  + i, 0) == 1 ? true : false;
			npcs[i].rngSeed = SecurePrefs.instance.getInt("missionSeed" + i, 0);
			npcs[i].hasRngMission = false;
		}
		SecurePrefs.instance.enableUpload();
		loaded = true;
	}

}
