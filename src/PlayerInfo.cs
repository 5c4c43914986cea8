/*
 * Holds a player's uid, name and integer version as public fields.
 */
using UnityEngine;

public class PlayerInfo
{
    public string uid;
    public string name;
    public int version;
}
