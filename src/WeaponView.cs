/*
 * Shows a weapon card: its sprite, its localized name and its description from its TextLang.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponView : MonoBehaviour
{
    public Image image;
    public Text nameText;
    public Text descText;

    public void Build(Weapon weapon)
    {
        image.sprite = weapon.sprite;
        nameText.text = TextLang.get(weapon.showName);
        descText.text = weapon.desc.get();
    }
}
