/*
 * Experience system: stars accumulate toward the current rank's maxStars and carry over on
 * rank-up. Awake computes every threshold, and addStars applies gains with level-up messages and
 * events. Update redraws the rank, the count and the bar whenever the dirty flag is set. Rank and
 * stars persist, and each rank change calls Player.levelChange.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Rank
{
	public int maxStars;
}

public class Stars : SaveLoad
{
	static public Stars instance;
	public Rank[] ranks;
	public float starCoins;
	private float lastStars;
	public BarView bar;
	public Text text;
	public Text numberText;
	public GameObject earnAnim;
	public GameObject view;
	public AudioSource sound;
	private bool loaded = false;
			
	[HideInInspector]
	public int rank;
	[HideInInspector]
	public int stars;
	public int factor = 10;

	private bool dirt = true;
	void Awake()
	{
		instance = this;
		for(int i = 0; i < ranks.Length; i++)
		{
			// Truncates before scaling: with factor 10, ranks 0, 1 and 2 need 60, 70 and 90 stars.
			ranks[i].maxStars = (int)(5 + (i + 1) * ((float)i/4.0f + 1)) * factor;
		}
	}

	public override void Update()
	{
		base.Update();

		if (dirt)
		{
			numberText.text = rank.ToString();
			text.text = stars + "/" + ranks[rank].maxStars;
			bar.Build(getPercent());
			bar.gameObject.SetActive(false);
			bar.gameObject.SetActive(true);
			dirt = false;
		}    
	}

	public override void save()
	{
		if (!loaded)
			return;
		SecurePrefs.instance.set("stars-int", stars);
		SecurePrefs.instance.set("rank", rank);
	}

	public override void load()
	{
		rank = SecurePrefs.instance.getInt("rank", 1);
		// Without the integer key, a float stored under "stars" is scaled by factor and floored.
		if (!SecurePrefs.instance.hasKey("stars-int"))
			stars = Mathf.FloorToInt(SecurePrefs.instance.getFloat("stars", 0) * factor);
		else
			stars = SecurePrefs.instance.getInt("stars-int", 0);
		lastStars = stars;
		Player.instance.levelChange();
		dirt = true;
		loaded = true;
	}

	public int getStars(bool special, int value)
	{
		if (special)
		{
			// With starCoins 5 and value 12: floor(2.4) times 10 gives 20 stars. Non-special
			// values are converted from money to coins first.
			return Mathf.FloorToInt(value / starCoins) * factor;
		}
		else
			return Mathf.FloorToInt(Money.getCoins(value) / starCoins) * factor;
	}

	public Rank getRank()
	{
		return ranks[rank];	
	}

	public float getPercent()
	{
		return (float)stars / ranks[rank].maxStars;
	}

	public void addStars(int n, string name)
	{
		if (rank == ranks.Length - 1)
			return;
		stars += n;
		bool levelup = false;
		// Carries the remainder over: with a threshold of 70, 60 stars plus 25 become 15 on the
		// next rank.
		while(stars >= ranks[rank].maxStars && rank < ranks.Length - 1)
		{
			stars-=ranks[rank].maxStars;	
			lastStars = stars;
			rank++;
			levelup = true;
		}
		// The top rank pins stars at its threshold, and the guard at the start blocks further
		// gains.
		if (rank == ranks.Length - 1)
		{
			stars=ranks[rank].maxStars;
		}
		if (levelup)
		{
			MsgManager.show(TextLang.get("rank_up"), false);
			sound.Play();
			SocialController.instance.sendEvent("EVENT_ID_RANK_UP", 1);
			Analytics.LogLevel(rank);
			Player.instance.levelChange();
		}
		// Without a rank-up this reports the gain since lastStars. After a rank-up, lastStars
		// equals the remainder, so this fires only if the top-rank pin raised stars.
		if (stars - lastStars >= 1)
		{
			earnAnim.SetActive(true);
			SocialController.instance.sendEvent("EVENT_ID_XP_EARNED", (uint)(stars - lastStars));
			lastStars = stars;
			Analytics.LogEvent("Earn_XP", name, n);
		}
		dirt = true;
	}

	public void show()
	{
		view.SetActive(!MultiplayerBattleManager.instance.active);
	}

	public void hide()
	{
		view.SetActive(false);
	}

	public void hint()
	{
		MsgManager.show(TextLang.get("xp_hint"), true);
	}
}
