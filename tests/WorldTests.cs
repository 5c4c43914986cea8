/*
 * Checks trophies, the tutorial and the day-and-night world, some through separate runs of the
 * example via Start and some in a scene built in this process, where Engine.Wait and Engine.Frame
 * move time on and taps go through Program.Run. In-process tests share the static engine state,
 * which Build and Engine.Reset start over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Start;

// Trophies, the tutorial and the living world, played from the start.
public class WorldTests
{
	// The start's scene in this process, tutorial done, on a fresh save.
	internal static void Build(bool tutorialDone = true)
	{
		// With tutorialDone false no command runs, leaving the tutorial at its start for tests
		// that drive its steps.
		InProcess(tutorialDone ? new[] { "tap Tutorial Yes" } : new string[0]);
	}

	/// <summary>
	/// Plays one console command in process, discarding what it prints.
	/// </summary>
	static void Run(string line) { Program.Run(line, TextWriter.Null); }

	static bool Playing(string n) { return Engine.Find(n).GetComponent<AudioSource>().isPlaying; }

	[Fact]
	public void TrophiesUnlockOnceWithTheAllTrophiesOneLastAndAreKept()
	{
		var s = new Start();
		// Saved progress meeting every condition: a million coins, every monster met, 1001 caught, seven castles.
		File.WriteAllText(s.prefsFile, "I\tTutorial\t1\nI\tmoney\t1000001\nI\tMonstersCollected\t1001\n"
			+ string.Concat(Enumerable.Range(0, 8).Select(k => "I\tM" + k + ".k=\t1\nI\tcastle" + k + ".a=\t1\n")));
		// The Range(0, 8) above writes M0..M7 and castle0..castle7; with the money and caught
		// counts this unlocks trophies 0 to 4 but not the boss trophy 5.
		string o = s.Run("wait 2", "screen");
		// The all-trophies message is the one left on screen, so it comes after the five others.
		Assert.Contains("TrophyText: Champion: every trophy", o);
		for (int k = 0; k < 5; k++) {
			Assert.Contains("[social] achievement " + k + " unlocked", o);
			Assert.Contains("TrophyShelf/Trophy" + k + ": [trophy_", o);
		}
		Assert.DoesNotContain("achievement 5", o);
		Assert.DoesNotContain("Trophy5", o);
		Assert.Contains("I\tTrophy3\t1", s.Saved());
		// A second run over the saved trophies shows no trophy message, so none unlocks again.
		Assert.DoesNotContain("TrophyText", s.Run("wait 2", "screen"));
	}

	[Fact]
	public void BossTrophyUnlocksOnceAndTheShelfShowsUnlockedOnes()
	{
		Build();
		TrophyManager.unlock(5);
		Engine.Frame(0.1f);
		Assert.Equal("Minotaur slayer", Engine.Find("TrophyText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(Engine.Find("Trophy5").GetComponent<Renderer>().enabled);
		Assert.False(Engine.Find("Trophy0").GetComponent<Renderer>().enabled);
		// Hiding the screen and unlocking 5 again leaves it hidden, so an unlocked trophy is not
		// shown twice.
		Run("tap TrophyScreen SetActive false");
		TrophyManager.unlock(5);
		Assert.False(Engine.Find("TrophyScreen").activeSelf);
	}

	[Fact]
	public void TutorialStepsWaitForTheirGoalsAndOnlyTheirButtonsWork()
	{
		var s = new Start();
		// Each "--" ends a part, o[0] to o[6], one per tutorial step; o[0] and o[1] hold all 3
		// refusals, so every tap the later steps ask for is taken.
		string[] o = Parts(s.Run("wait 1", "screen", "tap Money click", "--", "tap Tutorial nextStep", "wait 1", "screen", "tap Tutorial nextStep", "tap Gems click",
			"tap Money click", "--",
			"wait 1", "screen", "tap MenuManager goDirect 2,1,0", "tap ShopCottage buy", "--", "wait 1", "screen", "tap MenuManager goDirect 2,0,0", "tap ShopSofa add", "--",
			"wait 1", "screen", "tap MenuManager goMapMenu World", "click HuntCabin(Clone)", "--", "wait 1", "screen", "tap Tutorial nextStep", "wait 1", "--", "screen"));
		string[] texts = { "Welcome", "Tap your coins", "Every lord", "Now buy a sofa", "Open the world map", "Have fun" };
		for (int k = 0; k < texts.Length; k++)
			Assert.Contains("TutorialText: " + texts[k], o[k]);
		Assert.Contains("refused", o[0]);
		Assert.Equal(2, Count(o[1], "refused")); // Next is hidden while the step waits
		Assert.Contains("TutorialNext: Next", o[5]);
		Assert.DoesNotContain("TutorialNext", o[2]);
		Assert.Equal(3, o.Sum(p => Count(p, "refused")));
		Assert.DoesNotContain("Tutorial", o[6]);
		Assert.DoesNotContain("TutorialText", s.Run("wait 1", "screen"));
	}

	// The wait modes the start's steps do not use: an object hidden, a weapon gained.
	[Fact]
	public void StepsWaitingForAHiddenObjectOrAWeaponMoveOnWhenMet()
	{
		Build(false);
		TutorialManager t = Engine.Find("Tutorial").GetComponent<TutorialManager>();
		GameObject hud = Engine.Find("Hud");
		// Three replacement steps: a waits (waitMode 1) until hud is hidden, b (waitMode 4) until
		// Staff becomes available, and c waits for nothing, so its Next shows.
		t.steps = new[] { new Step { text = new TextLang { key = "a" }, waitMode = 1, waitDisable = hud },
			new Step { text = new TextLang { key = "b" }, waitMode = 4, waitWeapon = "Staff" }, new Step { text = new TextLang { key = "c" } } };
		Engine.Wait(1);
		Assert.Equal("a", t.text.text);
		hud.SetActive(false);
		Engine.Wait(1);
		Assert.Equal("b", t.text.text);
		Engine.Wait(1);
		Assert.True(t.screen.activeSelf);
		Globals.weapons.get("Staff").available = true;
		Engine.Wait(1);
		Assert.Equal("c", t.text.text);
		Assert.True(t.nextButton.activeSelf);
		t.nextStep();
		Assert.Null(TutorialManager.getStep()); // before Update marks the tutorial finished
	}

	[Fact]
	public void AYesEndsTheTutorialAndOpensWhatItGates()
	{
		var s = new Start();
		// Even 310 seconds of play with a money tap leave the tutorial up and the cross-app and
		// free-gems buttons hidden; only the Yes opens them and saves Tutorial 1.
		string[] o = Parts(s.Run("tap Money click", "wait 310", "screen", "--", "tap Tutorial Yes", "wait 1", "screen"));
		Assert.Contains("TutorialText", o[0]);
		Assert.DoesNotContain("CrossAppButton", o[0]);
		Assert.DoesNotContain("FreeCoinButton", o[0]);
		Assert.Contains("CrossAppButton: Try our other game!", o[1]);
		Assert.Contains("FreeCoinButton: Free gems!", o[1]);
		Assert.DoesNotContain("Tutorial", o[1]);
		Assert.Contains("I\tTutorial\t1", s.Saved());
	}

	[Fact]
	public void TheWorldLivesThroughDayAndNight()
	{
		Build();
		Run("tap MenuManager goMapMenu World");
		Engine.Wait(1);
		// Daytime sky colour and bird sound after a second on the map.
		Assert.Equal(new Color(0.3f, 0.5f, 0.8f), Camera.main.backgroundColor);
		Assert.True(Playing("Birds"));
		Assert.False(Playing("Crickets") || Playing("Rooster"));
		GameObject cloud = Engine.Find("Cloud(Clone)");
		Vector3 at = cloud.transform.position;
		Material water = Engine.Find("Water").GetComponent<MeshRenderer>().material;
		Vector2 flow = water.GetTextureOffset("_MainTex");
		Quaternion leaves = Engine.Find("OldTree.look").transform.rotation;
		Engine.Wait(1);
		Assert.True(cloud.transform.position.x > at.x);
		Assert.NotEqual(flow, water.GetTextureOffset("_MainTex"));
		Assert.NotEqual(leaves, Engine.Find("OldTree.look").transform.rotation);

		Transform tree = Engine.Find("OldTree").transform;
		Vector3 still = tree.localPosition;
		// A click shakes the tree briefly; a second later it is back at its resting position.
		Run("click OldTree");
		Engine.Frame(0.02f);
		Assert.NotEqual(still, tree.localPosition);
		Engine.Wait(1);
		Assert.Equal(still, tree.localPosition);
		Run("click DungeonGate");
		Assert.True(Engine.Find("Dungeon1").activeInHierarchy);
		Run("tap MenuManager goMapMenu World");
		Engine.Wait(40);
		// After 40 seconds the cloud has been destroyed; Unity's overloaded == reports a destroyed
		// object as null.
		Assert.True(cloud == null);
		Engine.Wait(290);
		// A further 290 seconds bring night.
		Assert.True(TimeSystem.isNight());
		Transform look = Engine.Find("OldTree.look").transform;
		float sway = 0; // minutes on, the leaves still sway gently from frame to frame
		for (int k = 0; k < 100; k++) {
			float z = look.rotation.z;
			Engine.Frame(0.1f);
			sway = Mathf.Max(sway, System.Math.Abs(look.rotation.z - z));
		}
		// The largest frame-to-frame change in rotation.z stays between 0.0001 and 0.015 over 100
		// frames of 0.1 s.
		Assert.InRange(sway, 0.0001f, 0.015f);
		Assert.True(Camera.main.backgroundColor.b < 0.5f);
		Assert.True(Playing("Crickets"));
		Assert.False(Playing("Birds"));
		// The rooster crows each morning; a crow ends.
		for (int day = 0; day < 2; day++) {
			TimeSystem.setToDay();
			Engine.Wait(1);
			Assert.True(Playing("Rooster"));
			Engine.Wait(5);
			Assert.False(Playing("Rooster"));
		}
		Assert.False(Playing("Crickets"));
	}

	[Fact]
	public void ClockMovesOnToDayOrNightAcrossMidnight()
	{
		Engine.Reset();
		Engine.BeginScene();
		new GameObject("Clock").AddComponent<TimeSystem>();
		Engine.EndScene();
		// Only a TimeSystem is in the scene, and it starts in daytime.
		Assert.False(TimeSystem.isNight());
		TimeSystem.setToNight();
		Assert.Equal(20f, TimeSystem.getTime(), 3);
		Assert.True(TimeSystem.isNight());
		TimeSystem.setToDay();
		Assert.Equal(6f, TimeSystem.getTime(), 3);
		// setToNight then setToDay lands at 6:00 with the day count at 1.
		Assert.Equal(1, TimeSystem.getDay());
		Assert.False(TimeSystem.isNight());
		TimeSystem.setToNight();
		// From 20:00, 175 seconds of frames pass midnight: the day count reaches 2 while it is
		// still night.
		Engine.Wait(175);
		Assert.Equal(2, TimeSystem.getDay());
		Assert.True(TimeSystem.isNight());
	}
}
