/*
 * Serializable data for one mission giver: designed missions plus the runtime progress, acceptance
 * and random-mission state that NPCS drives. The runtime fields are not serialized, so NPCS
 * persists them itself.
 */
using UnityEngine;

[System.Serializable]
public class NPC
{
	public Sprite sprite;
	public MissionAttrs[] missions;
	[System.NonSerialized]
	public int actualMission = 0;
	[System.NonSerialized]
	public bool accept;
	[System.NonSerialized]
	public bool hasRngMission;
	[System.NonSerialized]
	public MissionAttrs rngMission;
	public float valueAmmount;
	[System.NonSerialized]
	public int rngSeed;
	public float valuefactor = 1.0f;

	public void show()
	{
	}

	public void hide()
	{
	}
	
}
