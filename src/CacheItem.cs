/*
 * Holds a string key, a list of PlayerInfo entries and a timestamp.
 */
using UnityEngine;
using System.Collections.Generic;

public class CacheItem
{
    public string key;
    public List<PlayerInfo> data;
    public System.DateTime date;
}
