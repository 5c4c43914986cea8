/*
 * Shows a monster card: its image, its name ("???" until the monster is known) and its day or
 * night marks. BuildBattle adds a special name and scales the image to the monster's largest size.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterView : MonoBehaviour
{
    public Image spriteImage;
    public Image dayImage;
    public Image nightImage;
    public Image backImage;
    public Text nameText;

    public void Build(string name)
    {
        MonsterValues m = MonsterAttrs.get(name);
        spriteImage.sprite = m.sprite;
        // Resetting the scale lets a card reused after BuildBattle show at full size again.
        spriteImage.transform.localScale = Vector3.one;
        nameText.text = m.know ? TextLang.get("Monsters", ',', m.showName) : "???";
        dayImage.gameObject.SetActive(m.day);
        nightImage.gameObject.SetActive(m.night);
    }

    public void BuildBattle(string name, string specialName, float size)
    {
        Build(name);

        // An empty special name keeps the name Build set, even "???".
        if (!string.IsNullOrEmpty(specialName))
        {
            nameText.text = TextLang.get(specialName);
        }

        //The biggest size shows at full scale
        spriteImage.transform.localScale = Vector3.one * (size / MonsterAttrs.get(name).maxSize);
    }
}
