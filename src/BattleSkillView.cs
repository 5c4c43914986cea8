using UnityEngine;
using UnityEngine.UI;

public class BattleSkillView : MonoBehaviour
{
    public Text nameText;
    public Text manaText;
    public Text damageText;

    //The range the attack deals: the boost is added before the skill's over-damage, as BattleEntity.damage applies it
    public void build(Weapon weapon, WeaponSkill skill, int boost)
    {
        bool night = TimeSystem.isNight();
        float factor = 1f + EffectTypesAttrs.instance.getOverDamage(skill.effect, skill.effectLevel);

        nameText.text = TextLang.get(skill.name);
        manaText.text = skill.mana.ToString();
        damageText.text = Mathf.CeilToInt(factor * ((night ? weapon.nightMin : weapon.dayMin) + boost)) + "-" + Mathf.CeilToInt(factor * ((night ? weapon.nightMax : weapon.dayMax) + boost));
    }
}
