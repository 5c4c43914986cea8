/*
 * Plays whole sessions through Start.Run and checks the text it returns. Each test issues taps,
 * clicks and waits, puts Mark between the screens it wants to compare, and splits the output with
 * Parts so that p[i] holds what one stretch printed. Seeded starts from given saved lines, and
 * Saved() shows what was written back, so tests check both the screen and the stored state. Two
 * tests let real time pass with Thread.Sleep between runs instead of a scripted wait.
 */
using System.IO;
using System.Threading;
using Xunit;
using static Start;

// Maps, dungeons, missions, containers and hunting cabins, played from the start.
public class MapTests
{
	/// <summary>
	/// Run between commands as a separator; Parts splits the output at it so each stretch can be
	/// checked on its own.
	/// </summary>
	const string Mark = "--";

	/// <summary>
	/// Keeps only the lines that mention MissionPanel, so two visits can be compared by their
	/// mission panel alone, free of the rest of the screen.
	/// </summary>
	static string Mission(string o) { return string.Join("\n", System.Array.FindAll(o.Split('\n'), l => l.Contains("MissionPanel"))); }

	[Fact]
	public void DungeonDoorsOpenWithKeysAndStayOpen()
	{
		// The boss is already beaten, the first door is open and three keys are held, so the test
		// reaches the second door without a fight.
		Start s = Seeded("I\tMinotaurDefeat=\t1", "I\tDungeonDoorOpen_1_1=\t1", "I\titemsKey.c=\t3");
		string[] p = Parts(s.Run("tap MenuManager goMapMenu Dungeon1", "screen", Mark, "click Dungeon1Next", "click Dungeon2Next", "screen", Mark,
			"tap GenericNPC complete", "screen"));
		Assert.Contains("Dungeon1Back.label: World", p[0]);
		Assert.Contains("Dungeon1Next.label: Level 2", p[0]);
		Assert.DoesNotContain("Dungeon1Boss", p[0]);
		Assert.Contains("Dungeon2Back.label: Level 1", p[1]);
		Assert.Contains("GenericNPC.text: This door opens with 2 keys: one for the lock and 1 for the bolts.", p[1]);
		// Three keys held against two needed shows as 2/2, not 3/2.
		Assert.Contains("RequireRow.count: 2/2", p[1]);
		// Completing the door's dialog leads on to the world map, where the Hermit stands.
		Assert.Contains("Maps/World/Hermit", p[2]);
		Assert.DoesNotContain("GenericNPC", p[2]);
		// Two keys are spent: 3 − 2 = 1.
		Assert.Contains("I\titemsKey.c=\t1", s.Saved());
		// On a later visit the door no longer asks: the next click goes straight through with no
		// dialog.
		string o = s.Run("tap MenuManager goMapMenu Dungeon2", "click Dungeon2Next", "screen");
		Assert.Contains("Maps/World/Hermit", o);
		Assert.DoesNotContain("GenericNPC", o);
		Assert.Equal("", s.error);
	}

	[Fact]
	public void BeatingTheBossOpensTheNextDoor()
	{
		Start s = new Start();
		// Seventeen attack-and-wait pairs in one string, separated by newlines, which with the
		// power boost are enough for the trophy asserted below.
		string fight = string.Concat(System.Linq.Enumerable.Repeat("tap MonsterCatchManager attack true\nwait 1.5\n", 17));
		// The artifact bought on page 2,5 pays the boss's price, and the power boost bought on
		// page 2,3 is used just before the fight.
		string[] p = Parts(s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,5", "tap ShopArtifact add", "tap MenuManager goDirect 2,3", "tap ShopPowerBoost add",
			"tap MenuManager goMapMenu Dungeon1", "click Dungeon1Boss", "tap GenericNPC complete", "wait 1", "click Dungeon1Back", "screen", Mark,
			"tap UsePowerBoost use", fight, "wait 3", "screen", Mark, "click Dungeon1Next", "screen", "quit"));
		// During the battle the map's buttons stay hidden and the world takes no taps.
		Assert.Contains("BattleScreen/", p[0]);
		Assert.DoesNotContain("MapButtons/", p[0]);
		Assert.Contains("Maps/Dungeon1/", p[0]);
		Assert.Contains("TrophyText: Minotaur slayer", p[1]);
		Assert.DoesNotContain("Dungeon1Boss", p[1]);
		Assert.Contains("Maps/Dungeon2/", p[2]);
		// The boss's dialog took the one artifact: 1 − 1 = 0.
		Assert.Contains("I\titemsArtifact.c=\t0", s.Saved());
		Assert.Contains("I\tM5.q=\t1", s.Saved());
		// A later visit checks that the defeat is kept: no boss on Dungeon1, and its next door
		// leads straight to Dungeon2.
		string o = s.Run("tap MenuManager goMapMenu Dungeon1", "screen", Mark, "click Dungeon1Next", "screen");
		Assert.DoesNotContain("Dungeon1Boss", o);
		Assert.Contains("Maps/Dungeon2/", Parts(o)[1]);
		Assert.Contains("I\tMinotaurDefeat=\t1", s.Saved());
	}

	[Fact]
	public void NpcMissionTakesItsMonstersAndGivesTheReward()
	{
		// Seeded with M0.q at 3 and M0.k at 1; the Hermit's requirement row shows 2/2 from it.
		Start s = Seeded("I\tM0.q=\t3", "I\tM0.k=\t1");
		string[] p = Parts(s.Run("tap MenuManager goMapMenu World", "click Hermit", "tap MissionScreen complete", "screen", Mark,
			"tap MissionScreen accept", "tap MissionScreen complete", "screen", Mark, "tap RewardScreen hide", "click Hermit", "tap MissionScreen accept"));
		// Completing before accepting is refused, yet the panel already shows the mission and what
		// it needs.
		Assert.Contains("refused", p[0]);
		Assert.Contains("MissionName: Slime trouble", p[0]);
		Assert.Contains("MissionText: Slimes are everywhere! Catch 2 of them.", p[0]);
		Assert.Contains("RequireRow.count: 2/2", p[0]);
		Assert.Contains("RewardValue: 250", p[1]);
		// Completing takes the two monsters asked for: 3 − 2 = 1 left.
		Assert.Contains("I\tM0.q=\t1", s.Saved());
		Assert.Contains("I\tactualMission0\t1", s.Saved());
		Assert.Contains("I\taccept0\t1", s.Saved());
		// Once the next mission is accepted, GoblinCamp opens a battle with the Goblin king.
		string o = s.Run("tap MenuManager goMapMenu World", "click GoblinCamp", "wait 1", "screen");
		Assert.Contains("BattleMonster.name: Goblin king", o);
	}

	[Fact]
	public void GenericMissionDialogCoversTheMapButtons()
	{
		Start s = new Start();
		// Only a legend potion is bought, so the boss's one-artifact demand stays unmet at 0/1.
		string[] p = Parts(s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,3", "tap ShopLegendPotion add", "tap MenuManager goMapMenu Dungeon1",
			"screen", Mark, "click Dungeon1Boss", "screen", Mark, "tap GenericNPC complete", "tap GenericNPC end", "screen"));
		Assert.Contains("MapButtons/", p[0]);
		Assert.DoesNotContain("MapButtons/", p[1]);
		Assert.Contains("GenericNPC.name: The Minotaur's lair", p[1]);
		Assert.Contains("GenericNPC.text: Bring 1 artifact to wake the Minotaur.", p[1]);
		// Exactly one artifact row when the map asks for one kind; in the next test a second kind
		// adds a 0/2 row.
		Assert.Equal(1, Count(p[1], "RequireRow.name: Artifact"));
		Assert.Contains("RequireRow.count: 0/1", p[1]);
		// With the demand unmet the dialog offers no complete button, and tapping complete anyway
		// is refused.
		Assert.DoesNotContain("GenericNPC.complete", p[1]);
		Assert.Contains("refused", p[2]);
		Assert.DoesNotContain("GenericNPC", p[2]);
		// Ending the dialog brings the map buttons back without starting the battle.
		Assert.Contains("MapButtons/", p[2]);
		Assert.DoesNotContain("BattleScreen", p[2]);
	}

	// A boss asking for two artifact kinds lists both.
	[Fact]
	public void BossListsEachArtifactKindItNeeds()
	{
		// Builds the scene and calls Program.Run directly, so a field on the Dungeon1 map can be
		// changed before the first command.
		WorldTests.Build();
		// Asks for two of the second artifact kind; the first kind's row still shows 0/1.
		UnityEngine.Engine.Find("Dungeon1").GetComponent<Map>().artifacts2 = 2;
		StringWriter o = new StringWriter();
		// Every command writes into the same StringWriter, so the checks read the whole session's
		// output.
		foreach (string c in new[] { "tap MenuManager goMapMenu Dungeon1", "click Dungeon1Boss", "screen" })
			Program.Run(c, o);
		Assert.Contains("RequireRow.count: 0/1", o.ToString());
		Assert.Contains("RequireRow.count: 0/2", o.ToString());
	}

	[Fact]
	public void ContainerGivesItsRewardOnce()
	{
		Start s = new Start();
		// 61 scripted seconds pass before the world map opens, which is enough for a container to
		// be generated there.
		string[] p = Parts(s.Run("tap Tutorial Yes", "wait 61", "tap MenuManager goMapMenu World", "screen", Mark, "click Chest(Clone)", "wait 2", "screen"));
		Assert.Contains("Generated Container!", p[0]);
		Assert.Equal(1, Count(p[0], "Chest.label"));
		Assert.DoesNotContain("Chest", p[1]);
		Assert.Contains("RewardText: You found", p[1]);
		// The chest pays one of two rewards: 500 coins (12,000 + 500 = 12,500 saved as money) or 1
		// gem (2 + 1 = 3 saved as p_money). Either matching pair passes, but a mix of the two does
		// not.
		Assert.True(p[1].Contains("RewardValue: 500") && s.Saved().Contains("I\tmoney\t12500") || p[1].Contains("RewardValue: 1") && s.Saved().Contains("I\tp_money\t3"), p[1]);
	}

	[Fact]
	public void LegendPotionCallsALegendaryMonster()
	{
		Start s = new Start();
		string[] p = Parts(s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,3", "tap ShopLegendPotion add", "tap MenuManager goMapMenu World",
			"wait 11", "screen", Mark, "tap UseLegendPotion use", "wait 11", "screen"));
		// Eleven seconds on the world map bring no phoenix; only after the potion is used does one
		// appear in the same span.
		Assert.DoesNotContain("PhoenixTile", p[0]);
		Assert.Contains("WorldObjects/PhoenixTile(Clone)", p[1]);
	}

	[Fact]
	public void HuntCabinFillsOverTimeAcrossLaunches()
	{
		Start s = new Start();
		string[] p = Parts(s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,4", "screen", Mark, "tap MenuManager goMapMenu World", "tap HuntCabin(Clone) unload",
			"screen", Mark, "click HuntCabin(Clone)", "wait 0.5", "screen", Mark, "click OldTree", "wait 0.5", "screen"));
		// 5400 per hour is 1.5 per second.
		Assert.Contains("ShopHuntCabin.rate: 5400/hour", p[0]);
		// The cabin keeps its label and shows no Full! while it fills.
		Assert.Contains("refused", p[1]); // unload waits until the cabin is full
		Assert.DoesNotContain("Unload_trap", p[1]);
		Assert.Contains("HuntCabin(Clone)/HuntCabin.label", p[1]);
		Assert.DoesNotContain("Full!", p[1]);
		// Clicking the cabin shows the nine tiles of its area, and clicking OldTree clears them.
		Assert.Equal(9, Count(p[2], "AreaTile.label"));
		Assert.DoesNotContain("AreaTile", p[3]);
		// Wall-clock time passes here between the two runs, and the next run finds the cabin full.
		Thread.Sleep(2500);
		p = Parts(s.Run("tap MenuManager goMapMenu World", "wait 0.5", "screen", Mark, "tap HuntCabin(Clone) unload", "screen"));
		Assert.Contains("HuntCabinFull: Full!", p[0]);
		// Once the cabin is full, unload succeeds, clears the Full! label and leaves M0.q at 3 in
		// the save.
		Assert.Contains("Unload_trap", p[1]);
		Assert.DoesNotContain("Full!", p[1]);
		Assert.Contains("I\tM0.q=\t3", s.Saved());
	}

	[Fact]
	public void CabinWithoutMonstersNeverFillsAndGoldCabinSellsItsCatch()
	{
		Start s = new Start();
		// Right after the tutorial, a gold cabin with no monsters says so and is never ready.
		string o = s.Run("tap Tutorial Yes", "tap MenuManager goMapMenu World", "wait 0.5", "screen");
		Assert.Contains("GoldCabinEmpty: No monsters here", o);
		Assert.DoesNotContain("Gold ready!", o);
		// After the sleep, one gold cabin is full and the other is still empty.
		Thread.Sleep(2500);
		// The two share a name: GoldCabin(Clone)#k is the k-th on the screen.
		string[] p = Parts(s.Run("tap MenuManager goMapMenu World", "wait 0.5", "screen", Mark, "tap GoldCabin(Clone)#2 unload", "tap GoldCabin(Clone)#1 unload", "screen"));
		Assert.Equal(1, Count(p[0], "GoldCabinFull: Gold ready!"));
		Assert.Equal(1, Count(p[0], "GoldCabinEmpty: No monsters here"));
		// Searching from the full cabin's label onward still finds the empty one, so the empty
		// cabin comes second on the screen and #2 names it.
		Assert.Contains("GoldCabin(Clone)/GoldCabinUI/GoldCabinEmpty", p[0].Substring(p[0].IndexOf("GoldCabinFull")));
		// The unload on the empty cabin is tapped first and refused, so this part starts with
		// refused.
		Assert.StartsWith("refused", p[1].Trim());
		// The full cabin's unload sells its catch for 600 coins and leaves M0.q at 0.
		Assert.Contains("earn_virtual_currency virtual_currency_name=Coins value=600", p[1]);
		Assert.DoesNotContain("Gold ready!", p[1]);
		Assert.DoesNotContain("Unload_trap", p[1]);
		Assert.Contains("I\tM0.q=\t0", s.Saved());
	}

	// Rules the jobs rest on.

	[Fact]
	public void DoorsStayShutUntilTheBossFallsAndTheKeysAreThere()
	{
		// One key, no boss beaten and no door open.
		Start s = Seeded("I\titemsKey.c=\t1");
		string[] p = Parts(s.Run("tap MenuManager goMapMenu Dungeon1", "click Dungeon1Next", "screen", Mark, "tap MenuManager goMapMenu Dungeon2",
			"click Dungeon2Next", "tap GenericNPC complete", "tap GenericNPC end", "click Dungeon2Back", "screen", Mark, "click Dungeon1Back", "screen"));
		Assert.Contains("MsgText: Defeat the boss first", p[0]);
		// Reached through the menu, Dungeon2's door asks for two keys; with one, complete is
		// refused, end closes the dialog and back returns to Dungeon1.
		Assert.Contains("refused", p[1]);
		Assert.Contains("Maps/Dungeon1/", p[1]);
		Assert.Contains("Maps/World/", p[2]);
		// The refused door spent nothing and stays shut in the save.
		Assert.Contains("I\titemsKey.c=\t1", s.Saved());
		Assert.Contains("I\tDungeonDoorOpen_1_2=\t0", s.Saved());
	}

	[Fact]
	public void MissionsNeedTheirRequirementsUnlessForcedThenComeFromTheSeed()
	{
		// Seeded with nothing, so the Hermit's mission cannot be met and complete gives no reward.
		Start s = Seeded();
		string[] p = Parts(s.Run("tap MenuManager goMapMenu World", "click Hermit", "tap MissionScreen accept", "tap MissionScreen complete", "screen"));
		Assert.Contains("MissionName: Slime trouble", p[0]);
		Assert.DoesNotContain("RewardText", p[0]);
		// With this variable set, completion passes without the requirement; two missions are then
		// completed, taking actualMission0 to 2.
		s.env["GLOBALS_FORCE_MISSION_PASS"] = "1";
		s.Run("tap MenuManager goMapMenu World", "click Hermit", "tap MissionScreen complete", "tap RewardScreen hide",
			"click Hermit", "tap MissionScreen accept", "tap MissionScreen complete", "tap RewardScreen hide");
		Assert.Contains("I\tactualMission0\t2", s.Saved());
		// The next mission comes from a seed, so two visits show the same panel.
		string first = Mission(s.Run("tap MenuManager goMapMenu World", "click Hermit", "screen"));
		Assert.Contains("MissionName: A new request", first);
		Assert.Equal(first, Mission(s.Run("tap MenuManager goMapMenu World", "click Hermit", "screen")));
		s.Run("tap MenuManager goMapMenu World", "click Hermit", "tap MissionScreen accept", "tap MissionScreen complete");
		// Accepting and completing it stores a nonzero missionSeed0 while actualMission0 stays at
		// 2.
		Assert.DoesNotContain("I\tmissionSeed0\t0", s.Saved());
		Assert.Contains("I\tactualMission0\t2", s.Saved());
	}

	[Fact]
	public void ContainerComesAfterTheDelayOnTheNextMapOpened()
	{
		Start s = new Start();
		// The container appears once in the whole run: not at 30 seconds, not on reopening World
		// at 61, but on Dungeon1, the map opened after that.
		string o = s.Run("tap Tutorial Yes", "wait 30", "tap MenuManager goMapMenu World", "screen", Mark, "wait 31", "tap MenuManager goMapMenu World", "screen", Mark,
			"tap MenuManager goMapMenu Dungeon1", "screen");
		string[] p = Parts(o);
		Assert.Equal(1, Count(o, "Generated Container!"));
		Assert.DoesNotContain("Chest", p[0]);
		Assert.DoesNotContain("Chest", p[1]);
		Assert.Contains("Dungeon1Objects/Chest(Clone)", p[2]);
	}
}
