/*
 * On Start, picks one reward at random from rewards. A click grants that reward, shows it, then
 * removes this object from its tile layer and destroys it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Container : MonoBehaviour
{
    MissionRewardAttr reward;
    public MissionRewardAttr [] rewards;

    // Use this for initialization
    void Start()
    {
        reward = rewards[Random.Range(0, rewards.Length)];
    }


    public void OnClick()
    {
        reward.process();
        RewardScreen.show(TextLang.get("found"), reward, Color.black, Color.white);

        // This assumes the owning map is a TileMapLayer; otherwise the cast throws.
        TileMapLayer o = (TileMapLayer)GetComponent<TileObject>().map;
        o.removeObject(GetComponent<TileObject>());
        Destroy(gameObject);
    }
}
