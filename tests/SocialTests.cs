using System.IO;
using System.Linq;
using Xunit;
using static Start;

// The two-player battle, viewing another player and analytics, played from the start.
public class SocialTests
{
	const string Money = "Canvas/Hud/Money/MoneyText: ";
	const string End = "Canvas/MultiplayerBattleManager/MultiplayerEnd: ";

	// Into the battle: the castles are exchanged, then both sides press start.
	static readonly string[] Battle = { "tap Tutorial Yes", "tap MultiplayerBattleManager StartBattleRandom", "wait 1",
		"tap Opponent sendCastle", "wait 1", "screen", "tap MultiplayerBattleManager ready", "screen", "tap Opponent start", "wait 1" };

	// Enough to beat a slime.
	static readonly string[] Attacks = Enumerable.Repeat(new[] { "tap MonsterCatchManager attack false", "wait 2" }, 8).SelectMany(x => x).ToArray();

	static string[] Then(string[] a, params string[] b) { return a.Concat(b).ToArray(); }

	[Fact]
	public void WonBattleSendsTheScoreAndPaysBothScores()
	{
		Start s = new Start();
		string o = s.Run(Then(Battle, new[] { "click ArenaSlimes", "wait 1" }.Concat(Attacks)
			.Concat(new[] { "tap Opponent score 50", "wait 120", "tap Opponent end 50", "wait 1", "screen", "wait 6", "screen" }).ToArray()));
		Assert.Contains("MultiplayerReady: Ready?", o);
		Assert.Contains("MultiplayerWaiting: Waiting for the opponent", o);
		Assert.Contains("Canvas/MapMenu/Maps/MultiplayerMap/GiveUp: Give up", o);
		Assert.Contains("[realtime] sent 2 100", o); // a slime starts at 100
		Assert.Contains("[realtime] sent 1 100", o); // time is up: our end with our score
		string[] parts = o.Split("finish battle");
		Assert.Contains(End + "You won! +150", parts[0]);
		Assert.DoesNotContain(End, parts[1]);
		Assert.Contains(Money + "12,150", parts[1]);
		Assert.DoesNotContain("Canvas/MapMenu", parts[1]); // back to the main menu
		Assert.Equal("", s.error);
	}

	[Fact]
	public void ViewingAnotherPlayerShowsTheirsWithoutBuyingAndLeavesOursUnchanged()
	{
		Start s = new Start();
		s.Run(Then(new[] { "tap Tutorial Yes", "tap MenuManager goDirect 2,0", "tap ShopSofa add", "tap MenuManager goMapMenu World", "click SlimeNest", "wait 1" }, Attacks));
		string[] timers = s.Saved().Split('\n').Where(l => l.Contains("huntCabin")).Select(l => l.Split('\t')[2]).ToArray();
		s.player = "p2";
		// "#" is no command: the start says so, which marks where each part begins.
		string[] p = Parts(s.Run(Then(new[] { "tap Tutorial Yes", "tap MenuManager goDirect 5", "tap MultiplayerSocial showList", "screen", "#",
			"tap player1 view", "wait 1", "tap MenuManager goDirect 3,2", "screen", "tap MenuManager goDirect 2,0", "screen", "tap ShopSofa add",
			"tap ShopFountain subscribe", "tap MenuManager goDirect 2,6", "screen", "tap MenuManager goMapMenu World", "click SlimeNest", "wait 1" }, Then(Attacks, "#",
			"tap MultiplayerSocial stopView", "wait 1", "tap MenuManager goDirect 2,0", "screen"))), "#");
		Assert.Contains("PlayerList/player1/PlayerRow.name: Name of player1", p[0]);
		Assert.Contains("ViewName: Name of player1", p[1]);
		Assert.Contains(Money + "11,500", p[1]);
		Assert.Contains("ShopSofa.owned: 1", p[1]);
		Assert.DoesNotContain("ShopSofa.buy", p[1]);
		Assert.DoesNotContain("ShopFountain.subscribe", p[1]);
		Assert.DoesNotContain("FreeCoinButton", p[1]);
		Assert.Equal(2, Count(p[1], "refused"));
		Assert.Contains("MonsterSlime.count: 1", p[1]);
		Assert.DoesNotContain("New monster!", p[1] + p[2]);
		Assert.Contains("[social] event EVENT_ID_XP_EARNED", p[1]); // the slime was beaten
		Assert.DoesNotContain("[firebase]", p[1]);
		Assert.DoesNotContain("[unity-analytics]", p[1]);
		Assert.Contains(Money + "12,000", p[2]);
		Assert.Contains("ShopSofa.buy: Buy", p[2]);
		Assert.DoesNotContain("ShopSofa.owned", p[2]);
		Assert.DoesNotContain("ViewName", p[2]);
		Assert.Contains("I\tmoney\t12000", s.Saved());
		// Their map's cabins, hidden after the view, saved nothing of theirs as ours.
		Assert.NotEmpty(timers);
		foreach (string t in timers) {
			Assert.DoesNotContain(t, s.Saved());
			Assert.DoesNotContain(t, File.ReadAllText(Path.Combine(s.cloudDir, "p2.txt")));
		}
		Assert.Equal("", s.error);
	}

	[Fact]
	public void EveryEventReachesBothBackendsWithItsParameters()
	{
		Start s = Seeded("I\tgems_reached\t1499", "I\tmoney_reached\t9999999"); // just under both limits
		string o = s.Run("tap MenuManager goDirect 2,0", "tap ShopSofa add");
		Assert.Contains("[firebase] Buy_Coins_Item item_name=Sofa item_category=LivingRoom quantity=1", o);
		Assert.Contains("[unity-analytics] Buy_Coins_Item name=Sofa category=LivingRoom value=0", o);
		Assert.Contains("[firebase] spend_virtual_currency virtual_currency_name=Coins value=500", o);
		Assert.Contains("[unity-analytics] Spent_Coins value=500", o);
		Assert.DoesNotContain("License_check_failed", o);
	}

	// The licence event goes out at start; after it, and past either reached limit, nothing is logged.
	[Theory]
	[InlineData("I\tLicenseCheckFailed\t1", true)]
	[InlineData("I\tgems_reached\t1500", false)]
	[InlineData("I\tmoney_reached\t10000000", false)]
	public void LoggingStopsAtTheLimitsAndAfterAFailedLicence(string prefs, bool licence)
	{
		Start s = Seeded(prefs);
		string o = s.Run("tap MenuManager goDirect 2,0", "tap ShopSofa add");
		Assert.Equal(licence, o.Contains("[firebase] License_check_failed\n[unity-analytics] License_check_failed"));
		Assert.DoesNotContain("[firebase] Buy_Coins_Item", o);
		Assert.DoesNotContain("[unity-analytics] Spent_Coins", o);
	}

	// Until both have started, the arena takes no taps; after the battle, the maps take them again.
	[Fact]
	public void TheArenaWaitsForTheStartAndTheMapsTakeTapsAfterTheBattle()
	{
		string[] p = Parts(new Start().Run(Then(Battle.Take(5).ToArray(), "click ArenaSlimes", "wait 1", "screen", "--", "tap MultiplayerBattleManager ready",
			"tap Opponent start", "wait 1", "tap Opponent end 0", "wait 6", "tap MenuManager goMapMenu World", "click SlimeNest", "wait 1", "screen")));
		Assert.Contains("ArenaSlimes", p[0]);
		Assert.DoesNotContain("BattleScreen", p[0]);
		Assert.Contains("finish battle", p[1]);
		Assert.Contains("BattleEnemy.hp: 8/8", p[1]);
	}

	// Ending early: whoever gives up or leaves loses their score; before the start it just closes.
	[Fact]
	public void GivingUpOrLeavingForfeitsTheLeaversScore()
	{
		Start s = new Start();
		string o = s.Run(Then(Then(Battle, "click ArenaSlimes", "wait 1"), Then(Attacks, "tap Opponent score 30",
			"tap MultiplayerBattleManager giveUp", "tap AskManager yes", "wait 1", "screen")));
		Assert.Contains("[realtime] sent 2 100", o);
		Assert.Contains(End + "You lost", o); // our 100 counts for nothing
		o = s.Run(Then(Battle, "tap Opponent score 30", "tap Opponent leave", "wait 1", "screen"));
		Assert.Contains(End + "Draw", o); // 0 to the leaver's forfeited 30
		o = s.Run("tap Tutorial Yes", "tap MultiplayerBattleManager StartBattleRandom", "wait 1", "tap Opponent sendCastle", "wait 1",
			"tap Opponent leave", "wait 1", "screen", "tap MultiplayerBattleManager ready");
		Assert.Contains("finish battle", o);
		Assert.DoesNotContain(End, o);
		Assert.EndsWith("refused\n", o);
	}

	// The opponent's clock may run out first: we answer with our end and the scores are compared.
	[Fact]
	public void OpponentsEndIsAnsweredWithOurs()
	{
		string o = new Start().Run(Then(Battle, "tap Opponent score 20", "tap Opponent end 40", "wait 1", "screen"));
		Assert.Contains("[realtime] sent 1 0", o);
		Assert.Contains(End + "You lost", o);
	}

	// Without the opponent's castle the room gives up after the prepare timeout; cancel leaves at once.
	[Fact]
	public void NoOpponentCastleTimesOutAndCancelLeavesTheWaitRoom()
	{
		Start s = new Start();
		string o = s.Run("tap Tutorial Yes", "tap MultiplayerBattleManager StartBattleRandom", "wait 1", "screen", "wait 25", "screen");
		string[] p = o.Split("finish battle");
		Assert.Contains("MultiplayerWaitRoom: Preparing the battle...", p[0]);
		Assert.Contains("MsgText: Could not start the battle", p[1]);
		Assert.DoesNotContain("MultiplayerWaitRoom", p[1]);
		o = s.Run("tap Tutorial Yes", "tap MultiplayerBattleManager StartBattleRandom", "tap MultiplayerBattleManager cancel", "wait 1",
			"screen", "tap MultiplayerBattleManager cancel");
		Assert.Contains("finish battle", o);
		Assert.DoesNotContain("Could not start", o);
		Assert.EndsWith("refused\n", o);
	}
}
