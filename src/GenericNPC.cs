/*
 * Panel for a generic quest. build fills the portrait, the localized title and text, and one
 * MissionRequire row per requirement, and it remembers the mission and an optional object. show
 * picks the normal or completed view by whether the mission is valid. complete processes the
 * mission, shows any reward, sends Reward to the remembered object and closes the screen. While
 * the panel is enabled, the map buttons are hidden.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class GenericNPC : MonoBehaviour {

    public Image image;
    public Text missionNameText;
    public Text missionText;

    [Space]
    public GameObject taskRequiresView;

    [Space]
    public GameObject missionNormalView;

    public GameObject missionEndView;

    [Space]
    public NauticalLife.Reward reward;
    public MissionRequire missionBase;

    MissionGenericAttrs m = null;
    GameObject o = null;

    public void build(MissionGenericAttrs m, Sprite s, GameObject o) {
        image.sprite = s;
        missionNameText.text = TextLang.get("Quests", ':', m.nameText);
        missionText.text = processText(m, TextLang.get("Quests", ':', m.text));

        // DestroyImmediate removes the child at once, so childCount falls and the loop ends; a
        // deferred destroy would leave the count unchanged within this frame.
        while (taskRequiresView.transform.childCount > 0) {
            DestroyImmediate(taskRequiresView.transform.GetChild(0).gameObject);
        }
        if (m.requires.Length > 0) {
            foreach (var require in m.requires) {
                GameObject g = GameObject.Instantiate(missionBase.gameObject);
                // Scale is reset after parenting so that rows keep unit scale under the list.
                g.transform.SetParent(taskRequiresView.transform, true);
                g.transform.localScale = Vector3.one;
                g.GetComponent<MissionRequire>().set(require);
            }
        }
        this.m = m;
        this.o = o;
    }

    string processText(MissionGenericAttrs m, string text) {
        if (string.IsNullOrEmpty(text)) {
            return text;
        }

        // A placeholder is % plus a letter plus a requirement index: s gives minSize with one
        // decimal and an m, q gives the quantity, and l gives the quantity minus one. With
        // requires[0] at minSize 2.5 and quantity 3, "%s0 %q0 %l0" becomes "2.5m 3 2". Each index
        // must exist in requires.
        foreach (Match match in Regex.Matches(text, @"%([sql])(\d+)")) {
            int index = int.Parse(match.Groups[2].Value);
            if (match.Groups[1].Value.Equals("s")) {
                // Replace changes every copy of the placeholder, so repeated placeholders are all
                // handled by their first match.
                text = text.Replace(match.Groups[0].Value, m.requires[index].minSize.ToString("F1") + "m");
            }
            else if (match.Groups[1].Value.Equals("q")) {
                text = text.Replace(match.Groups[0].Value, m.requires[index].quantity.ToString());
            }
            else if (match.Groups[1].Value.Equals("l")) {
                text = text.Replace(match.Groups[0].Value, (m.requires[index].quantity - 1).ToString());
            }
        }

        return text;
    }

    public void show() {
        missionNormalView.SetActive(!m.valid());
        missionEndView.SetActive(m.valid());
    }

    public void hide() {
        GenericMissionScreen.hide();
    }

    public void complete() {
        m.process();
        if (m.reward != null) {
            RewardScreen.show(TextLang.get("earned"), m.reward, Color.black, Color.black);
        }

        // The object receives Reward by SendMessage; FreeItem is one component with a Reward
        // method.
        if (o != null) {
            o.SendMessage("Reward");
        }
        hide();
    }

    public void end() {
        hide();
    }

    void OnEnable() {
        MapScreen.hideButtons();
    }

    void OnDisable() {
        MapScreen.showButtons();
    }
}
