/*
 * Drives castles and dragons through the Start host: shops buy them, the select screens pick the
 * current castle and the dragon on its heliport, and screen dumps show what is owned and placed.
 * Several tests print the Mark line between screens, split the output with Parts and check each
 * part on its own. The last test instead builds Castles and EditableLayer objects by hand and
 * checks which floors EditableLayers hands out on each screen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Start;

// Castles and dragons, played from the start.
public class CastleTests
{
	const string Mark = "----"; // a command the start does not know: it prints a line that parts the output
	/// <summary>
	/// The screen dump lists this label while the red dragon stands on the cottage's heliport and
	/// is in view.
	/// </summary>
	const string Dragon = "Castles/Cottage/CottageHeliport/RedDragon/RedDragon.label";

	[Fact]
	public void BuyingACastle()
	{
		Start s = new Start();
		string o = s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,1,0", "tap ShopTower buy", "tap ShopCottage buy", "tap ShopCottage buy", "screen");
		// The tower is refused at the starting rank, so no 8000-coin purchase event appears, while
		// its shop card still shows price, xp, floors and limit; buying the cottage a second time
		// is refused.
		Assert.Contains("MsgText: You need a higher rank", o);
		Assert.DoesNotContain("value=8000", o);
		Assert.Contains("[firebase] Buy_Castle item_name=Cottage item_category=Coins", o);
		Assert.Contains("refused", o);
		Assert.Contains("ShopCottage.owned: Owned", o);
		Assert.Contains("ShopTower.price: 8,000", o);
		Assert.Contains("ShopTower.xp: 160", o);
		Assert.Contains("ShopTower.floors: 2 floors", o);
		Assert.Contains("ShopTower.limit: Limit:40", o);
		o = s.Run("tap CastleViewManager show Cottage", "tap CastleViewManager buyWithMoney", "screen");
		// Buying the already owned cottage from its castle view is refused as well.
		Assert.Contains("refused", o);
		Assert.Contains("CastleView.owned: Owned", o);
		Assert.Contains("CastleView.capacity: Monster limit: 20", o);
		Assert.Equal("", s.error);
	}

	[Fact]
	public void ChoosingTheCastle()
	{
		Start s = new Start();
		string o = s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,1,0", "tap ShopCottage buy", "tap MenuManager goDirect 2,0,0",
			"tap ShopSofa add", "tap ShopSofa add", "tap ShopSofa add", "tap ShopSofa add", "tap ShopSofa add", "tap ShopSofa add", "tap ShopSofa add",
			"tap MenuManager goDirect 2,1,0", "tap ShopTower buy", "tap MenuManager goDirect 3,0,0", "screen", Mark, "tap SelectCottage select", "screen");
		string[] p = Parts(o, Mark);
		// Seven sofas are bought before the tower, which the first test shows is refused at the
		// start; the newly bought tower is then the selected castle, and the unowned palace is not
		// listed.
		Assert.Contains("SelectTower.selected: Selected", p[0]);
		Assert.DoesNotContain("SelectCottage.selected", p[0]);
		Assert.DoesNotContain("SelectPalace", p[0]);
		Assert.Contains("SelectCottage.selected: Selected", p[1]);
		Assert.DoesNotContain("SelectTower.selected", p[1]);
		o = s.Run("tap MenuManager goDirect 3,0,0", "screen");
		Assert.Contains("SelectCottage.selected: Selected", o);
		Assert.Contains("SelectTower.limit: Limit:40", o);
	}

	[Fact]
	public void ChoosingTheDragon()
	{
		Start s = new Start();
		string o = s.Run("tap Tutorial Yes", "tap MenuManager goDirect 2,6,0", "tap FreeGems press", "wait 1", "tap MenuManager goDirect 2,2,0",
			"tap ShopRedDragon add", "tap ShopBlueDragon add", "tap MenuManager goDirect 3,3,0", "tap SelectRedDragon select", "screen", Mark,
			"tap SelectBlueDragon select", "screen");
		string[] p = Parts(o, Mark);
		// With both dragons bought, selecting red places its only copy in the castle, so it shows
		// no count; selecting blue then sends red back to stock with count 1.
		Assert.Contains("SelectRedDragon.placed: In the castle", p[0]);
		Assert.DoesNotContain("SelectRedDragon.count", p[0]);
		Assert.Contains("SelectBlueDragon.place: Place", p[0]);
		Assert.Contains("SelectRedDragon.count: 1", p[1]);
		Assert.Contains("SelectBlueDragon.placed: In the castle", p[1]);
		o = s.Run("screen", Mark, "tap MenuManager goDirect 3,3,0", "screen");
		p = Parts(o, Mark);
		// Back on the main screen the blue dragon's label sits on the cottage heliport, and the
		// selection screen still shows it placed.
		Assert.Contains("CottageHeliport/BlueDragon/BlueDragon.label", p[0]);
		Assert.Contains("SelectBlueDragon.placed: In the castle", p[1]);
		Assert.Contains("SelectRedDragon.place: Place", p[1]);
	}

	[Fact]
	public void MainAndEditScreensShowTheCastleAndPanTheCamera()
	{
		Start s = Seeded("I\titemsRedDragon.c=\t1");
		string[] p = Parts(s.Run("tap MenuManager goDirect 3,3,0", "tap SelectRedDragon select", "tap MenuManager goMainMenu", "screen", Mark,
			"drag MainMenu 500 0", "screen", Mark, "tap MenuManager goMapMenu World", "screen", Mark, "tap MenuManager goMainMenu", "screen", Mark,
			"tap MenuManager goDirect 4", "screen", Mark, "drag EditMenu 0 -400", "screen", Mark, "tap MenuManager goMainMenu", "screen", Mark,
			"tap MenuManager goDirect 4", "screen"), Mark);
		// One entry per part, in order: main, main dragged 500 sideways, map, main again, edit,
		// edit dragged 400 down, main, edit; a drag pans the dragon out of view until the screen
		// is opened again.
		bool[] shown = { true, false, false, true, true, false, false, true };
		for (int k = 0; k < shown.Length; k++)
			Assert.True(shown[k] == p[k].Contains(Dragon), "part " + k);
		Assert.Equal("", s.error);
	}

	// Rules the jobs rest on.

	[Fact]
	public void MonsterCapacityFollowsTheCurrentCastle()
	{
		// The cabin has hunted since 2020: it is full.
		Start s = Seeded("I\tM0.q=\t20", "I\tcastle0.a=\t1", "I\tcastle1.a=\t1", "S\tWorldhuntCabin2,2.t=\t637134336000000000");
		// With 20 slimes at the cottage's limit of 20 the unload is refused; after selecting the
		// tower, whose limit is 40, the unload goes through and 20 becomes 23.
		string o = s.Run("tap MenuManager goMapMenu World", "wait 1", "tap HuntCabin(Clone) unload", "screen", Mark,
			"tap MenuManager goDirect 3,0,0", "tap SelectTower select", "tap MenuManager goMapMenu World", "wait 1", "tap HuntCabin(Clone) unload",
			"tap MenuManager goDirect 3,2,0", "screen");
		string[] p = Parts(o, Mark);
		Assert.Contains("MsgText: Your castle can't hold more monsters", p[0]);
		Assert.DoesNotContain("Unload_trap", p[0]);
		Assert.Contains("MonsterSlime.count: 23", p[1]);
	}

	[Fact]
	public void HeliportOfAHiddenCastleKeepsItsDragonAndTakesOnlyOwnedOnes()
	{
		Start s = Seeded("I\tcastle1.a=\t1", "I\titemsRedDragon.c=\t0", "I\titemsBlueDragon.c=\t1", "S\theliport.Tower=\tRedDragon");
		// The tower's heliport is seeded with the red dragon, so picking red there shows it placed
		// without a count, the one blue dragon stays in stock, and both saved values stay
		// unchanged.
		string o = s.Run("tap MenuManager goDirect 3,0,0", "tap SelectTower select", "tap MenuManager goDirect 3,3,0", "tap SelectRedDragon select", "screen");
		Assert.Contains("SelectRedDragon.placed: In the castle", o);
		Assert.DoesNotContain("SelectRedDragon.count", o);
		Assert.Contains("SelectBlueDragon.count: 1", o);
		Assert.Contains("S\theliport.Tower=\tRedDragon", s.Saved());
		Assert.Contains("I\titemsRedDragon.c=\t0", s.Saved());
	}

	[Fact]
	public void CastleViewOffersBuyingOnlyForTheOwnPlayersUnownedCastles()
	{
		Start s = Seeded("I\tp_money\t40");
		s.player = "p2";
		s.Run("tap Tutorial Yes");
		s.player = "player1";
		string[] p = Parts(s.Run("tap MenuManager goDirect 5", "tap MultiplayerSocial showList", "tap p2 view", "tap CastleViewManager show Palace",
			"tap CastleViewManager buyWithCoins", "screen", Mark, "tap MultiplayerSocial stopView", "tap CastleViewManager show Palace", "screen", Mark,
			"tap CastleViewManager buyWithCoins", "tap MenuManager goDirect 2,1,0", "screen"), Mark);
		// Viewing p2's castles, buying is refused and no second price shows; after stopView the
		// palace costs 30 gems, which takes 40 down to 10 and makes it the current castle.
		Assert.Contains("refused", p[0]);
		Assert.Contains("CastleView.name: Palace", p[0]);
		Assert.DoesNotContain("CastleView.or", p[0]);
		Assert.Contains("CastleView.price: 30", p[1]);
		Assert.Contains("[firebase] Buy_Gems_Castle item_name=Palace", p[2]);
		Assert.Contains("ShopPalace.owned: Owned", p[2]);
		Assert.Contains("I\tactualCastle=\t2", s.Saved());
		Assert.Contains("I\tp_money\t10", s.Saved());
	}

	[Fact]
	public void AGemCastleIsPaidInGemsFromTheCoinButtonToo()
	{
		Start s = Seeded("I\tp_money\t20");
		// buyWithMoney on the gem-priced palace still checks gems: 20 is below its 30, so the
		// purchase fails and the 12,000 coins stay.
		string o = s.Run("tap CastleViewManager show Palace", "tap CastleViewManager buyWithMoney", "tap MenuManager goDirect 2,1,0", "screen");
		Assert.Contains("MsgText: Not enough gems", o);
		Assert.DoesNotContain("ShopPalace.owned", o);
		Assert.Contains("MoneyText: 12,000", o);
	}

	[Fact]
	public void EditScreenEditsOnlyTheCurrentCastlesFloors()
	{
		Engine.Reset();
		Engine.BeginScene();
		new GameObject("EditableLayers").AddComponent<EditableLayers>();
		Castles cs = new GameObject("Castles").AddComponent<Castles>();
		// Two inactive castles hold three floors: F0 under C0 with index 0, and F1 and F2 under C1
		// with indexes 0 and 1.
		cs.castles = new Castle[2];
		EditableLayer[] floors = new EditableLayer[3];
		for (int k = 0; k < 3; k++) {
			if (k < 2) {
				GameObject c = new GameObject("C" + k);
				c.SetActive(false);
				c.transform.SetParent(cs.transform);
				cs.castles[k] = c.AddComponent<Castle>();
			}
			GameObject f = new GameObject("F" + k);
			f.transform.SetParent(cs.castles[k == 0 ? 0 : 1].transform);
			floors[k] = f.AddComponent<EditableLayer>();
			floors[k].i = k == 2 ? 1 : 0;
		}
		Engine.EndScene();
		cs.toMainMenu();
		// EditableLayers.get gives three slots filled by each floor's i; the main menu leaves them
		// empty, and the edit menu fills them from the shown castle, castle 0 until set(1).
		Assert.Equal(new EditableLayer[3], EditableLayers.get());
		cs.toEditMenu();
		Assert.Equal(new[] { floors[0], null, null }, EditableLayers.get());
		cs.set(1);
		Assert.Equal(new[] { floors[1], floors[2], null }, EditableLayers.get());
		Assert.True(cs.castles[1].gameObject.activeSelf && !cs.castles[0].gameObject.activeSelf);
		cs.hideCastle();
		Assert.Equal(new EditableLayer[3], EditableLayers.get());
		Assert.False(cs.castles[1].gameObject.activeSelf);
	}
}
