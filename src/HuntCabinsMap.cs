/*
 * Saves and restores each hunt cabin's fill start time per cell, under keys like
 * "<preName>huntCabin3,5.t=". OnEnable sets started, and the next Update reads the times back into
 * the cabins. save is suppressed until then so the fresh times from Start are not written over the
 * stored ones.
 */
using UnityEngine;
using System;

public class HuntCabinsMap : SaveLoad
{
    public MapLayer map;

    bool started = false;

    public override void Update()
    {
        if (started)
        {
            SecurePrefs.instance.disableUpload();
            for (var i = 0; i < map.tileMap.lines; i++)
            {
                for (var j = 0; j < map.tileMap.cols; j++)
                {
                    if (map.getObject(i, j) != null)
                    {
                        HuntCabinObject o = map.getObject(i, j).GetComponent<HuntCabinObject>();

                        if (o != null)
                        {
                            // The time round-trips through ToBinary as a string. A missing key
                            // defaults to now, which means an empty bar.
                            o.t = DateTime.FromBinary(
                                long.Parse(SecurePrefs.instance.getString(map.GetComponent<MapPersistence>().preName + "huntCabin" + i + "," + j + ".t=", DateTime.Now.ToBinary().ToString()))
                            );
                        }
                    }
                }
            }
            SecurePrefs.instance.enableUpload();
            started = false;
        }
    }

    void OnEnable()
    {
        started = true;
    }

    public override void save()
    {
        // Saving before the restore in Update would overwrite stored times with the cabins' Start
        // values.
        if (started)
        {
            return;
        }
        SecurePrefs.instance.disableUpload();
        for (var i = 0; i < map.tileMap.lines; i++)
        {
            for (var j = 0; j < map.tileMap.cols; j++)
            {
                if (map.getObject(i, j) != null)
                {
                    HuntCabinObject o = map.getObject(i, j).GetComponent<HuntCabinObject>();

                    if (o != null)
                    {
                        SecurePrefs.instance.set(map.GetComponent<MapPersistence>().preName + "huntCabin" + i + "," + j + ".t=", o.t.ToBinary().ToString());
                    }
                }
            }
        }
        SecurePrefs.instance.enableUpload();
    }

    /// <summary>
    /// Nothing happens here; restoring is done in Update after OnEnable.
    /// </summary>
    public override void load()
    {
        
    }
}
