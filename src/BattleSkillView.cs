using UnityEngine;
using UnityEngine.UI;

public class BattleSkillView : MonoBehaviour
{
    public Text nameText;
    public Text manaText;
    public Text damageText;

    public void build(Weapon weapon, WeaponSkill skill, int boost)
    {
        int dayMin, dayMax, nightMin, nightMax;
        weapon.getDamage(skill, out dayMin, out dayMax, out nightMin, out nightMax);
        bool night = TimeSystem.isNight();

        nameText.text = TextLang.get(skill.name);
        manaText.text = skill.mana.ToString();
        damageText.text = ((night ? nightMin : dayMin) + boost) + "-" + ((night ? nightMax : dayMax) + boost);
    }
}
