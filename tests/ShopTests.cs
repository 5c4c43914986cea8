/*
 * Drives the shop, money-page and inventory screens through Start from a fresh game, then checks
 * balances, purchase log lines and refusals. Cmds and Times build long command lists, so a tap can
 * be repeated many times, for example to earn gems with free presses before spending them. Across
 * these tests the starting balance is 12,000 coins and 2 gems.
 */
using System.Linq;
using Xunit;
using static Start;

// The shop and its purchases, played from the start.
public class ShopTests
{
	/// <summary>
	/// Menu paths for the furniture shop and the money page, plus the separator that Parts splits
	/// on.
	/// </summary>
	const string Shop = "tap MenuManager goDirect 2,0,0", MoneyPage = "tap MenuManager goDirect 2,6,0", Mark = "--";

	/// <summary>
	/// Flattens strings and string arrays into one command list, so the output of Times can sit
	/// among single commands; an argument of any other type fails the cast.
	/// </summary>
	static string[] Cmds(params object[] parts)
	{
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	/// <summary>
	/// n copies of one command.
	/// </summary>
	static string[] Times(int n, string c)
	{
		return Enumerable.Repeat(c, n).ToArray();
	}

	[Fact]
	public void BuyingAStoreItem()
	{
		string[] p = Parts(new Start().Run("tap Tutorial Yes", Shop, "tap ShopThrone add", "screen", Mark,
			"tap ShopSofa add", "tap ShopBed add", "wait 10", "screen", Mark, "tap ShopFountain add"));
		// Throne needs a higher rank, so it is refused with a message and no purchase event
		// follows.
		Assert.Contains("ShopThrone.locked: Locked", p[0]);
		Assert.Contains("MsgText: You need a higher rank", p[0]);
		Assert.DoesNotContain("item_name=Throne", p[1]);
		Assert.Contains("[firebase] Buy_Coins_Item item_name=Sofa item_category=LivingRoom", p[1]);
		Assert.Contains("ShopSofa.owned: 1", p[1]);
		Assert.Contains("ShopSofa.price: 500", p[1]);
		Assert.Contains("ShopSofa.xp: 10", p[1]);
		// The sofa costs 500, so 12,000 − 500 = 11,500, and its 10 XP shows as 10/70.
		Assert.Contains("MoneyText: 11,500", p[1]);
		Assert.Contains("StarsText: 10/70", p[1]);
		// The bed costs gems the player lacks, so it is refused and the 2 gems stay.
		Assert.Contains("MsgText: Not enough gems", p[1]);
		Assert.Contains("GemsText: 2", p[1]);
		Assert.DoesNotContain("ShopBed.owned", p[1]);
		// Fountain is subscription-only: it offers no buy, and add is refused.
		Assert.Contains("ShopFountain.subscribe: Subscribe", p[1]);
		Assert.DoesNotContain("ShopFountain.buy", p[1]);
		Assert.Contains("refused", p[2]);
	}

	[Fact]
	public void SubscribingStaysUnpaid()
	{
		string o = new Start().Run("tap Tutorial Yes", Shop, "tap ShopFountain subscribe", "wait 1", "screen");
		// The subscription is asked for but never paid, so nothing changes hands.
		Assert.Contains("[subscribe] not paid", o);
		Assert.Contains("ShopFountain.subscribe: Subscribe", o);
		Assert.DoesNotContain("ShopFountain.owned", o);
		Assert.Contains("GemsText: 2", o);
	}

	[Fact]
	public void BuyingAPackAsksTheShopWhichAnswersUnpaid()
	{
		string o = new Start().Run("tap Tutorial Yes", MoneyPage, "tap MoneyCoins buy", "tap MoneyGems buy", "wait 2", "screen");
		Assert.Contains("MoneyCoins.amount: 10,000", o);
		Assert.Contains("MoneyGems.amount: 50", o);
		// Both packs are requested from the store and come back unpaid, so balances stay at 12,000
		// and 2.
		Assert.Contains("[shop] purchase of 10000_money not paid", o);
		Assert.Contains("[shop] purchase of 50_gems not paid", o);
		Assert.Contains("MoneyText: 12,000", o);
		Assert.Contains("GemsText: 2", o);
	}

	[Fact]
	public void FreeGemsForARewardedVideo()
	{
		string[] p = Parts(new Start().Run(MoneyPage, "screen", "tap FreeCoinManager press", Mark, "tap Tutorial Yes", "screen", Mark,
			"tap FreeCoinManager press", "screen", Mark, "tap FreeGems press", "screen", Mark,
			"wait 31", "screen", "tap FreeCoinManager press", Mark, "wait 120", "screen", Mark, "tap MenuManager goDirect 0", "screen"));
		// Before the tutorial is answered, the money page shows no free button and a press is
		// refused.
		Assert.DoesNotContain("FreeCoinButton", p[0]);
		Assert.Contains("refused", p[0]);
		Assert.Contains("FreeCoinButton: Free gems!", p[1]);
		Assert.Contains("[ads] rewarded video played", p[2]);
		// The video pays 1 gem, so 2 + 1 = 3; the FreeGems press then pays 2 more, 3 + 2 = 5.
		Assert.Contains("GemsText: 3", p[2]);
		Assert.Contains("RewardValue: 1", p[2]);
		Assert.Contains("RewardGems: gems", p[2]);
		Assert.Contains("GemsText: 5", p[3]);
		Assert.Contains("RewardValue: 2", p[3]);
		// 31 seconds later the button is gone and a press is refused; after 120 more it is back,
		// but it does not show on the main menu.
		Assert.DoesNotContain("FreeCoinButton", p[4]);
		Assert.Contains("refused", p[4]);
		Assert.Contains("FreeCoinButton: Free gems!", p[5]);
		Assert.DoesNotContain("FreeCoinButton", p[6]);
	}

	[Fact]
	public void CrossAppOfferOpensTheStoreOnce()
	{
		Start s = new Start();
		string[] p = Parts(s.Run("wait 301", "screen", "tap CrossAppManager press", Mark, "tap Tutorial Yes", "screen", Mark,
			"wait 31", "screen", Mark, "wait 300", "tap CrossAppManager press", "screen", "tap AskManager yes"));
		// Before the tutorial the offer stays hidden, even after 301 seconds.
		Assert.DoesNotContain("CrossAppButton", p[0]);
		Assert.Contains("refused", p[0]);
		Assert.Contains("CrossAppButton: Try our other game!", p[1]);
		// The offer shows after the tutorial but is gone 31 seconds later; 300 seconds on, a press
		// asks first and opens the store page on yes.
		Assert.DoesNotContain("CrossAppButton", p[2]);
		Assert.Contains("AskText: Try our other game?", p[3]);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", p[3]);
		// Accepting saves CrossApp, after which the offer never returns, even 400 seconds on.
		Assert.Contains("CrossApp\t1", s.Saved());
		Assert.DoesNotContain("CrossAppButton", s.Run("wait 400", "screen"));
	}

	[Fact]
	public void ListsKeepOrderAndShowOnlyWhatIsOwned()
	{
		// Segment 3 of each name line's path under ShopFurniture is the row's object, so the array
		// lists the rows in screen order.
		string[] rows = new Start().Run("tap Tutorial Yes", Shop, "wait 1", "screen").Split('\n')
			.Where(l => l.Contains("/ShopFurniture/") && l.Contains(".name: ")).Select(l => l.Split('/')[3]).ToArray();
		Assert.Equal(new[] { "ShopSofa", "ShopStatue", "ShopBed", "ShopFountain", "ShopThrone" }, rows);

		string[] p = Parts(new Start().Run("tap Tutorial Yes", "tap MenuManager goDirect 3,4,0", "screen", Mark, "tap MenuManager goDirect 2,5,0",
			"tap ShopKey add", "tap MenuManager goDirect 2,3,0", "tap ShopNightPotion add", "tap MenuManager goDirect 3,4,0", "wait 1", "screen", Mark,
			"tap MenuManager goMapMenu World", "wait 1", "screen"));
		// Page 3,4 lists only what is held: no key before buying, one after, and no artifact row
		// at zero.
		Assert.DoesNotContain("DropKey", p[0]);
		Assert.Contains("DropKey.count: 1", p[1]);
		Assert.DoesNotContain("DropArtifact", p[1]);
		// The map shows the bought night potion but no legend potion, since none was bought.
		Assert.Contains("UseNightPotion.count: 1", p[2]);
		Assert.DoesNotContain("UseLegendPotion", p[2]);
	}

	[Fact]
	public void ListImagesLoadInsideTheViewport()
	{
		string[] p = Parts(new Start().Run("tap Tutorial Yes", MoneyPage, "wait 1", "screen", Mark, "drag ShopMoney 0 250", "screen", Mark, "drag ShopMoney 0 -250", "screen"));
		string coins = "MoneyCoins/MoneyCoins.image: ", gems = "MoneyGems/MoneyGems.image: ";
		// Dragging the list by 250 pushes the coins pack out of view, where its image shows as
		// loading, and brings gems in; dragging back reverses it.
		Assert.Contains(coins + "[MoneyCoins]", p[0]);
		Assert.Contains(coins + "[loading]", p[1]);
		Assert.Contains(gems + "[MoneyGems]", p[1]);
		Assert.Contains(coins + "[MoneyCoins]", p[2]);
		Assert.Contains(gems + "[loading]", p[2]);
	}

	[Fact]
	public void StarsCountOwnedPlacedAndCastles()
	{
		string[] p = Parts(new Start().Run(Cmds("tap Tutorial Yes", Shop, "tap ShopSofa add", "tap MenuManager goDirect 3,0,0", "screen", Mark,
			"tap MenuManager goMapMenu World", "wait 1", "tap MenuManager goDirect 3,0,0", "screen", Mark,
			Shop, Times(6, "tap ShopSofa add"), "tap MenuManager goDirect 2,1,0", "tap ShopTower buy", "tap MenuManager goDirect 3,0,0", "screen")));
		// One sofa gives 10 stars, which becomes 40 after a visit to the world map and 260 after
		// seven sofas and a tower.
		Assert.Contains("CollectionStars: 10", p[0]);
		Assert.Contains("CollectionStars: 40", p[1]);
		Assert.Contains("CollectionStars: 260", p[2]);
	}

	[Fact]
	public void RankLimitedItemsFollowTheRank()
	{
		string[] p = Parts(new Start().Run(Cmds("tap Tutorial Yes", Shop, "tap ShopStatue add", "tap ShopStatue add", "screen", Mark,
			Times(6, "tap ShopSofa add"), "tap ShopStatue add", "screen")));
		// A second statue is refused at rank 1 with a message.
		Assert.Contains("MsgText: You can't have more of this item", p[0]);
		Assert.Contains("ShopStatue.owned: 1", p[0]);
		// Seven sofas at 10 XP each reach the 70 shown after the first one, raising the rank to 2,
		// which lets a second statue in.
		Assert.Contains("Rank: 2", p[1]);
		Assert.Contains("ShopStatue.owned: 2", p[1]);
		Assert.DoesNotContain("can't have more", p[1]);
	}

	[Fact]
	public void AnItemAtMaxCountIsRefusedWithoutAMessage()
	{
		string[] p = Parts(new Start().Run(Cmds("tap Tutorial Yes", MoneyPage, Times(49, "tap FreeGems press"), "tap MenuManager goDirect 2,5,0",
			Times(99, "tap ShopKey add"), Mark, "tap ShopKey add", "wait 1", "screen")));
		// 49 free presses at 2 gems each take 2 gems to 100, and 99 keys then leave 1.
		Assert.Equal(99, Count(p[0], "[firebase] Buy_Gems_Item item_name=Key"));
		// The hundredth key is refused with no event and no message.
		Assert.DoesNotContain("Buy_Gems_Item", p[1]);
		Assert.DoesNotContain("MsgText", p[1]);
		Assert.Contains("ShopKey.owned: 99", p[1]);
		Assert.Contains("GemsText: 1", p[1]);
	}

	[Fact]
	public void APackPastTheMaximumIsNotOffered()
	{
		string[] p = Parts(new Start().Run(Cmds("tap Tutorial Yes", MoneyPage, Times(473, "tap FreeGems press"), "tap MoneyGems buy", Mark,
			"tap FreeGems press", "tap MoneyGems buy", "screen")));
		// 2 + 473 × 2 = 948 gems, so the 50 pack (998) is still offered; one more press gives 950,
		// and 950 + 50 = 1,000 is not offered.
		Assert.Contains("[shop] purchase of 50_gems not paid", p[0]);
		Assert.DoesNotContain("[shop]", p[1]);
		Assert.Contains("GemsText: 950", p[1]);
	}
}
