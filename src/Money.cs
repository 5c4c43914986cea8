/*
 * Holds the soft currency balance as a singleton and shows it in a Text with thousands separators.
 * The shown figure rolls toward the real one a step per frame. Static add and remove check bounds,
 * play the change animation, update the balance and report analytics. The balance and the highest
 * balance reached persist through SecurePrefs, and analytics milestones fire when reached first
 * crosses them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

public class Money : SaveLoad
{
	public Text text;
	public ValueChangeAnim valuechange;
	/// <summary>
	/// Holds the balance plus a fixed constant; only the money property should touch it.
	/// </summary>
	private int _money;
	public float moneyPerCoin;
	public int max = 99999999;

	private int showMoney;
	private int lastShowMoney = -1;

	private int lastMoney;

	private int reached = 0;
	static private Money m;

	private bool loaded;

	public int money
	{
		get
		{
			return _money - 29828934;
		}
		set
		{
			// An out-of-range value resets the balance to zero and logs an exception instead of
			// clamping.
			if (value < 0 || value > max)
			{
				Analytics.LogException("Inconsistent data, coins count out of range!", false);
				_money = 29828934;
			}
			else
			{
				value = Mathf.Clamp(value, 0, max);
				_money = value + 29828934;
			}
		}
	}
		
	void Awake()
	{
		m = this;
		money = 12000;
		if (Globals.get().maxMoney)
			money = 999999;
		showMoney = money;
	}

	public override void Update()
	{
		base.Update();
		// The milestone checks run only when the balance changed since the last frame. reached
		// keeps each event from firing twice: going from 9,000 to 10,500 logs 10000 once.
		if (lastMoney != money){
			if (money >= 10000 && reached < 10000)
			{
				Analytics.LogEvent("Money_Reached", "10000");
			}
			if (money >= 100000 && reached < 100000)
			{
				Analytics.LogEvent("Money_Reached", "100000");
			}
			if (money >= 1000000 && reached < 1000000)
			{
				Analytics.LogEvent("Money_Reached", "1000000");
			}
			if (money >= 10000000 && reached < 10000000)
			{
				Analytics.LogEvent("Money_Reached", "10000000");
			}
			if (money > reached)
				reached = money;
			lastMoney = money;
		}
		SocialController.instance.PostScore(0, money);
		if (lastShowMoney != showMoney)
		{
			string str = showMoney.ToString();
			text.text = str;
			// Inserts commas from the right every three digits: "1234567" gets one at index 4,
			// then at 1, giving "1,234,567".
			for(int i = str.Length - 3; i >= 1; i-=3)
				text.text = text.text.Insert(i, ",");
			lastShowMoney = showMoney;
		}
		// The step grows with the gap: a gap of 1,500 moves the shown value 200 per frame, and a
		// gap no larger than the step snaps exactly.
		int fastN = 1;
		if (Mathf.Abs(money - showMoney) >= 10)
			fastN = 2;
		if (Mathf.Abs(money - showMoney) >= 100)
			fastN = 20;
		if (Mathf.Abs(money - showMoney) >= 1000)
			fastN = 200;
		if (Mathf.Abs(money - showMoney) >= 10000)
			fastN = 2000;
		if (money > showMoney + fastN){
			showMoney += fastN;
		}else if (money < showMoney - fastN){
			showMoney-=fastN;
		}else{
			showMoney = money;
		}
	}

	public override void save()
	{
		// Skipped until load has run, so the Awake default never overwrites a stored balance.
		if (!loaded)
			return;
		SecurePrefs.instance.set("money", money);
		SecurePrefs.instance.set ("money_reached", reached);
	}

	public override void load()
	{
		money = SecurePrefs.instance.getInt("money", money);
		reached = SecurePrefs.instance.getInt("money_reached", 0);
		showMoney = money;
		loaded = true;
	}

	public static string getFormated(int value)
	{
		string str = value.ToString();
		for(int i = str.Length - 3; i >= 1; i-=3)
			str = str.Insert(i, ",");
		return str;
	}

	public static int normalize(float v)
	{
		// Rounds up to a multiple of 250: 260 gives 500, and 250 stays 250.
		return Mathf.CeilToInt(v / 250) * 250;
	}

	public static void add(int total, Transform t)
	{
		// Refuses without notice when the result would pass max; canAdd is the matching check.
		if (m.money + total > m.max)
			return;
		SocialController.instance.sendEvent("EVENT_ID_COINS_EARNED", (uint)total);
		m.valuechange.Animate(total, t);
		m.money += total;
		Analytics.logEarnCoins(total);
	}

	public static void remove(int total, Transform t, string name)
	{
		if (m.money - total < 0)
			return;
		SocialController.instance.sendEvent("EVENT_ID_COINS_SPENT", (uint)total);
		m.valuechange.Animate(-total, t);
		m.money -= total;
		Analytics.logSpentCoins(name, total);
	}

	public static bool canAdd(int total)
	{
		return m.money + total <= m.max;
	}

	public static bool canRemove(int total)
	{
		return m.money - total >= 0;
	}

	public static float get()
	{
		return m.money;
	}

	public static int getReached()
	{
		return m.reached;
	}

	public static float getCoins(int value)
	{
		return value / m.moneyPerCoin;
	}

	public static float getFromCoins(int coins)
	{
		return coins * m.moneyPerCoin;
	}

	public void click()
	{
		if (!MultiplayerSocial.instance.isView())
			MenuManager.instance.goDirect("2,6,0");
	}

}
