/*
 * Rolls a monster's size, or takes max for a special one, shows it to one decimal in metres and
 * marks sizes above the record.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMonsterSize : MonoBehaviour
{
    public Text sizeText;
    public GameObject recordMark;
    public float size;

    public void start(bool special, float min, float max, float record)
    {
        size = special ? max : Random.Range(min, max);
        sizeText.text = size.ToString("0.0") + "m";
        recordMark.SetActive(size > record);
    }
}
