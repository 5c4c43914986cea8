/*
 * Premium currency counterpart of Money. It is a singleton balance, kept offset by a constant in
 * its backing field and capped at max; setting it out of range resets it to zero and logs an
 * error. Update refreshes the Text and fires milestone analytics when the value changes. add saves
 * and flushes PlayerPrefs at once, while remove waits for a later save.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumMoney : SaveLoad {
	public Text text;
	public ValueChangeAnim valuechange;
	private int _money;
	public int max = 999;

	/// <summary>
	/// Starts at -1 so the first Update always writes the text.
	/// </summary>
	private int lastMoney = -1;
	private int reached = 0;
	private int offset = 0;
	static private PremiumMoney p;

	private bool loaded = false;

	public int money
	{
		get
		{
			return _money - 54982935;
		}
		set
		{
			if (value < 0 || value > max)
			{
				Analytics.LogException("Inconsistent data, coins count out of range!", false);
				_money = 54982935;
			}
			else
			{
				value = Mathf.Clamp(value, 0, max);
				_money = value + 54982935;
			}
		}
	}
		
	void Awake()
	{
		p = this;
		money = 2;
		if (Globals.get().maxCoins)
			money = 999;
	}

	public override void Update()
	{
		base.Update();
		if (lastMoney != money)
		{
			// reached is saved and loaded, so each milestone event fires once across sessions.
			if (money >= 99 && reached < 99)
			{
				Analytics.LogEvent("Gems_Reached", "99");
			}
			if (money >= 250 && reached < 250)
			{
				Analytics.LogEvent("Gems_Reached", "250");
			}			
			if (money >= 500 && reached < 500)
			{
				Analytics.LogEvent("Gems_Reached", "500");
			}
			if (money >= 999 && reached < 999)
			{
				Analytics.LogEvent("Gems_Reached", "999");
			}			
			if (money > reached)
				reached = money;
			text.text = money.ToString();
			lastMoney = money;
		}	
	}

	public static void add(int total)
	{
		if (p.money + total > p.max)
			return;
		p.valuechange.Animate(total, null);
		p.money += total;
		Analytics.logEarnGems(total);
		// The flush sends a gem gain to storage right away; save itself returns early if load has
		// not run.
		p.save();
		PlayerPrefs.Save();
	}

	public static void remove(int total, string name)
	{
		if (p.money - total < 0)
			return;
		p.valuechange.Animate(-total, null);
		p.money -= total;
		Analytics.logSpentGems(name, total);
	}

	public static bool canAdd(int total)
	{
		return p.money + total <= p.max;
	}

	public static bool canRemove(int total)
	{
		return p.money - total >= 0;
	}

	public static float get()
	{
		return p.money;
	}

	public static int getReached()
	{
		return p.reached;
	}

	public override void save()
	{
		if (!loaded)
			return;
		SecurePrefs.instance.set("p_money", money);
		SecurePrefs.instance.set ("gems_reached", reached);
	}

	public override void load()
	{
		loaded = true;
		// The stored value goes through the money setter, so a saved value above max resets the
		// balance to zero.
		money = SecurePrefs.instance.getInt("p_money", money);
		reached = SecurePrefs.instance.getInt("gems_reached", 0);
	}

	public void click()
	{
		if (!MultiplayerSocial.instance.isView())
			MenuManager.instance.goDirect("2,6,1");
	}

}
