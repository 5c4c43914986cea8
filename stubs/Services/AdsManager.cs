// Stand-in for the rewarded video ads service: the video always "plays" at once.
using System;
using UnityEngine;

public static class AdsManager
{
	public static bool adLoaded()
	{
		return true;
	}

	public static void Show(GameObject o)
	{
		Console.WriteLine("[ads] rewarded video played");
		o.SendMessage("Reward");
	}
}
