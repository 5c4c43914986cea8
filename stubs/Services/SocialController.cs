// Stand-in for the Play Games social service (events, leaderboards, achievements): keeps and prints what it is told.
using System;
using System.Collections.Generic;

public class SocialController
{
	public static SocialController instance = new SocialController();

	public Dictionary<string, long> events = new Dictionary<string, long>();
	public Dictionary<int, int> scores = new Dictionary<int, int>();
	public HashSet<int> achievements = new HashSet<int>();

	public void LoadSocial()
	{
		Console.WriteLine("[social] signed in");
	}

	public void sendEvent(string id, uint value)
	{
		long total;
		events.TryGetValue(id, out total);
		events[id] = total + value;
		Console.WriteLine("[social] event " + id + " +" + value + " total=" + events[id]);
	}

	// Called every frame by its callers: prints only when the board's score changes.
	public void PostScore(int board, int score)
	{
		int last;
		if (scores.TryGetValue(board, out last) && last == score)
			return;
		scores[board] = score;
		Console.WriteLine("[social] score board=" + board + " " + score);
	}

	public bool getAchievement(int i)
	{
		return achievements.Contains(i);
	}

	// Called repeatedly by its caller: prints the first unlock only.
	public void UnlockAchievement(int i)
	{
		if (achievements.Add(i))
			Console.WriteLine("[social] achievement " + i + " unlocked");
	}
}
