/*
 * Declares the powerup kinds and a component with an integer type and one-use flag.
 */
using UnityEngine;

public enum PowerType {
	ARMOR, WEAPON, BOMB, KEY, CROWN, SHIELD, EARTH, FIRE, ICE, ELECTRIC, FLOATING, CASTLE_STAR
}

public class PowerupValues : MonoBehaviour {
	
	public int type = 0;
	
	public bool oneUse = true;
	
	void Start () {
	
	}
	
	void Update () {
	}
}
