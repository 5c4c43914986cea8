/*
 * Lists another player by name and, when pressed, starts viewing that player through
 * MultiplayerSocial using the PlayerInfo given to build.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataCloudItem : MonoBehaviour {
    public Text nameText;

    PlayerInfo info;

    public void build(PlayerInfo info) {
        this.info = info;
        nameText.text = info.name;
    }

    public void view() {
        MultiplayerSocial.instance.startViewUser(info);
    }


}
