/*
 * Checks the example as played from separate processes through Start: saving across runs, switches
 * given as environment settings, the money counters and their shop shortcuts, and the message, ask
 * and loading prompts. The last test builds the scene in this process instead, to see which target
 * each prompt answer reaches.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Start;

// Saving, the money counters, messages and prompts, played from the start.
public class StartTests
{
	// Runs with Globals' switches set from the settings the start reads.
	static string RunWith(Start s, string[] settings, params string[] commands)
	{
		// Clearing before and after keeps these settings out of other runs on this Start; each
		// KEY=VALUE is split at '=' into one env entry.
		s.env.Clear();
		foreach (string k in settings)
			s.env[k.Split('=')[0]] = k.Split('=')[1];
		string o = s.Run(commands);
		s.env.Clear();
		return o;
	}

	[Fact]
	public void QuittingSavesAndTheNextStartShowsTheSame()
	{
		var s = new Start();
		s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,0,0", "tap ShopSofa add", "tap MenuManager goDirect 2,1,0", "tap ShopCottage buy",
			"tap MenuManager goDirect 2,6,0", "tap FreeGems press", "quit");
		// A second process on the same folder and player, so these values come from the save the
		// quit left, not from replayed commands.
		string o = s.Run("tap MenuManager goDirect 2,0,0", "screen", "tap MenuManager goDirect 3,0,0", "screen");
		Assert.Contains("MoneyText: 11,500", o);
		Assert.Contains("GemsText: 4", o);
		Assert.Contains("StarsText: 10/70", o);
		Assert.Contains("ShopSofa.owned: 1", o);
		Assert.Contains("SelectCottage.selected: Selected", o);
		Assert.Equal("", s.error);
	}

	[Fact]
	public void GlobalsSwitchesActFromTheStart()
	{
		var s = new Start();
		string o = RunWith(s, new[] { "GLOBALS_MAX_MONEY=1", "GLOBALS_MAX_COINS=1", "GLOBALS_TUTORIAL_OFF=1", "GLOBALS_FORCE_LANG=es" }, "tap Stars hint", "screen");
		Assert.Contains("MoneyText: 999,999", o);
		Assert.Contains("GemsText: 999", o);
		Assert.DoesNotContain("TutorialText", o);
		Assert.Contains("MsgText: Atrapa monstruos", o);
		// A plain run without switches still shows 999,999, so the maxed money was saved, not only
		// shown.
		Assert.Contains("MoneyText: 999,999", s.Run("screen"));
		o = RunWith(s, new[] { "GLOBALS_RESET_GAME=1" }, "wait 1", "screen");
		Assert.Contains("MoneyText: 12,000", o);
		Assert.Contains("TutorialText: Welcome", o);
	}

	[Fact]
	public void MoneyCountsTowardItsValueAndOpensTheShopUnlessViewing()
	{
		// Running as p2 first leaves p2's own prefs file (prefsFile contains the player) beside
		// the shared cloud folder, so player1 later has p2 to view.
		var s = new Start { player = "p2" };
		s.Run("tap Tutorial Yes");
		s.player = "player1";
		// From the 12,000 start, the sofa leaves the counter at 11,900 half a second on and 11,500
		// eight seconds on: it moves toward the value, not at once.
		string[] o = Parts(s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,0,0", "tap ShopSofa add", "wait 0.5", "screen", "--", "wait 8", "screen", "--",
			"tap Money click", "screen", "--", "tap MenuManager goMainMenu", "tap Gems click", "screen", "--",
			"tap MenuManager goDirect 5", "tap MultiplayerSocial showList", "tap p2 view", "tap MenuManager goMainMenu", "tap Money click", "tap Gems click", "screen"));
		Assert.Contains("MoneyText: 11,900", o[0]);
		Assert.Contains("MoneyText: 11,500", o[1]);
		Assert.Contains("ShopMoney/MoneyCoins", o[2]);
		Assert.Contains("ShopMoney/MoneyGems", o[3]);
		Assert.Contains("ViewName: Name of p2", o[4]);
		Assert.DoesNotContain("ShopMenu", o[4]);
		// Money_Reached is logged once here and not in the next run, so reaching it is remembered.
		Assert.Equal(1, Count(string.Join("", o), "[firebase] Money_Reached item_name=10000"));
		Assert.DoesNotContain("Money_Reached", s.Run("screen"));
	}

	[Fact]
	public void MessagesAndPromptsShowAndClose()
	{
		var s = new Start();
		// After 300 waited seconds the cross-app press brings an ask whose yes opens one URL; the
		// 2-second loading screen is gone by 2.5.
		string[] o = Parts(s.Run("tap Tutorial Yes", "tap Stars hint", "screen", "--", "tap MsgManager hide", "wait 300", "tap CrossAppManager press", "screen", "--",
			"tap AskManager yes", "tap LoadingManager show 2", "screen", "--", "wait 2.5", "screen"));
		Assert.Contains("MsgText: Catch monsters", o[0]);
		Assert.DoesNotContain("MsgText", o[1]);
		Assert.Contains("AskText:", o[1]);
		Assert.DoesNotContain("AskText", o[2]);
		Assert.Equal(1, Count(o[2], "OpenURL:"));
		Assert.Contains("Loading: Loading...", o[2]);
		Assert.DoesNotContain("Loading", o[3]);
	}

	class Target : MonoBehaviour
	{
		public string got = "";
		void Ok() { got += "Ok"; }
		void Yes() { got += "Yes"; }
		void No() { got += "No"; }
	}

	// The targets each prompt answers, in the start's scene.
	[Fact]
	public void PromptsAnswerTheirTargetsOnce()
	{
		WorldTests.Build();
		Target t = new GameObject("Target").AddComponent<Target>();
		// The second hide has no message left to close, so Ok is added once.
		MsgManager.show("hello", t.gameObject);
		Engine.Tap(Engine.Find("MsgManager"), "hide", null);
		Engine.Tap(Engine.Find("MsgManager"), "hide", null);
		AskManager.show("sure?", t.gameObject);
		Engine.Tap(Engine.Find("AskManager"), "no", null);
		AskManager.show("sure?", t.gameObject);
		Engine.Tap(Engine.Find("AskManager"), "yes", null);
		Assert.Equal("OkNoYes", t.got);
		// With a UnityEvent the ask runs it only on yes, and once: the no, the repeated yes and
		// forceHide add nothing, and the next ask answers the target again.
		int runs = 0;
		UnityEvent e = new UnityEvent();
		e.AddListener(() => runs++);
		AskManager.show("sure?", e);
		Engine.Tap(Engine.Find("AskManager"), "no", null);
		AskManager.show("sure?", e);
		Engine.Tap(Engine.Find("AskManager"), "yes", null);
		Engine.Tap(Engine.Find("AskManager"), "yes", null);
		AskManager.show("sure?", e);
		AskManager.forceHide();
		AskManager.show("sure?", t.gameObject);
		Engine.Tap(Engine.Find("AskManager"), "yes", null);
		Assert.Equal(1, runs);
		Assert.Equal("OkNoYesYes", t.got);
		MsgGoManager.show("go", 2, 6, 0.25f);
		Engine.Tap(Engine.Find("MsgGoManager"), "go", null);
		Assert.True(Engine.Find("ShopMoney").activeInHierarchy);
		Assert.False(Engine.Find("MsgGoScreen").activeSelf);
		Assert.Equal(0.25f, Engine.Find("ShopMoney").GetComponent<ScrollRect>().normalizedPosition.y);
	}
}
