using UnityEngine;

// On the two-player battle's map: opening it during a battle shows the start button, leaving it hides the battle's panels.
public class MultiplayerMapEvents : MonoBehaviour
{
	void OnEnable()
	{
		if (MultiplayerBattleManager.instance.active)
			MultiplayerBattleManager.instance.startMap();
	}

	void OnDisable()
	{
		MultiplayerBattleManager.instance.endMap();
	}
}
