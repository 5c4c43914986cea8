/*
 * Totals the stars from three sources: each item prefab under Resources "Objects/Objects/"
 * weighted by its count, the named entries stored under each floor and map prefix in SecurePrefs,
 * and every castle marked available.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataProcess : MonoBehaviour {
	public static DataProcess instance;

	public string[] floorsPreNames;
	public string[] mapsPreNames;	

	void Awake() {
		instance = this;
	}

	public int countStars()
	{
		int s = 0;
		Object[] objs = Resources.LoadAll ("Objects/Objects/");
		foreach (Object o in objs) {
			ItemAttrs ia = ItemsAttrs.get (o.name);
			s += ia.stars * ia.count;
		}
		List<string> l = getPreNames ();
        SecurePrefs.instance.disableUpload();
		foreach (string p in l) {
			// For prefix p, "p.n=" holds the entry count and "p,0.name=", "p,1.name=" and so on
			// hold the item names.
			int n = SecurePrefs.instance.getInt (p + ".n=", 0);
			for (int a = 0; a < n; a++) {
				string name = SecurePrefs.instance.getString (p + "," + a + ".name=", "");
				s += ItemsAttrs.get (name).stars;
			}
		}
        SecurePrefs.instance.enableUpload();
		for (int a = 0; a < CastleAttrs.attrs.castlesAttrs.Length; a++) {
			CastleValues cv = CastleAttrs.get (CastleAttrs.attrs.castlesAttrs [a].name);
			if (cv.avalible) {
				s += cv.stars;
			}
		}

		return s;
	}

	public List<string> getPreNames()
	{
		// Floor prefixes come first, then map prefixes.
		List<string> l = new List<string> (floorsPreNames);
		l.AddRange (mapsPreNames);
		return l;
	}
}
