/*
 * press shows an ad through AdsManager with this object; Reward grants a coin reward of value 2
 * and shows it on RewardScreen.
 */
using UnityEngine;

public class FreeItem : MonoBehaviour {

    void Reward() {
        MissionRewardAttr m = new MissionRewardAttr();
        m.coin = true;
        m.value = 2;
        m.process();
        RewardScreen.show(TextLang.get("earned"), m, Color.black, Color.white);
    }

    public void press() {
        AdsManager.Show(gameObject);
    }
}
