/*
 * Gives static access to the one instance set in Awake, which activates, builds and shows its
 * GenericNPC for a mission or deactivates it; both calls need Awake to have run.
 */
using UnityEngine;

public class GenericMissionScreen : MonoBehaviour
{
	public GenericNPC npc;
	static GenericMissionScreen s;

	void Awake()
	{
		s = this;
	}

	public static void show(MissionGenericAttrs mission, Sprite sprite, GameObject o)
	{
		s.npc.gameObject.SetActive(true);
		s.npc.build(mission, sprite, o);
		s.npc.show();
	}

	public static void hide()
	{
		s.npc.gameObject.SetActive(false);
	}
}
