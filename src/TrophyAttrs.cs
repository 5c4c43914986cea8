/*
 * Holds serializable trophy data: a sprite, a text and a boss flag.
 */
using UnityEngine;

[System.Serializable]
public class TrophyAttrs
{
	public bool boss;
	public Sprite sprite;
	public string text;
}
