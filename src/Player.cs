/*
 * Singleton for the player's health, mana, skin and display name. levelChange recomputes both
 * maxima from the Stars rank and refills them. Mana regenerates continuously, and only the skin
 * index is persisted.
 */
using UnityEngine;

public class Player : SaveLoad
{
	static public Player instance;
	public Sprite[] sprites;
	public string name;
	private int skin;
	public float mpFillRate;
	private float mpFill;
	private bool loaded;

	[System.NonSerialized]
	public int maxHP;
	[System.NonSerialized]
	public int maxMP;
	public int startHP;
	public int startMP;
	private int _hp;
	public int hp
	{
		get
		{
			return _hp;
		}
		set
		{
			// Clamps to 0..maxHP, so levelChange must set maxHP before hp can hold anything above
			// zero.
			_hp = Mathf.Clamp(value, 0, maxHP);
		}
	}
	private int _mp;
	public int mp
	{
		get
		{
			return _mp;
		}
		set
		{
			_mp = Mathf.Clamp(value, 0, maxMP);
		}
	}

	void Awake()
	{
		instance = this;
	}

	public override void Start()
	{
		base.Start();
	}

	void Update()
	{
		mpFill+=mpFillRate * Time.deltaTime;
		// Fractional regeneration builds up in mpFill: with 1.3 accumulated, mp gains 1 and 0.3
		// carries over.
		if (mpFill > 1){
			mp += (int)mpFill;
			mpFill-=(int)mpFill;
		}
	}

	public void restoreHP()
	{
		hp = maxHP;
	}

	public void restoreMP()
	{
		mp = maxMP;
	}

	public bool isDead()
	{
		return hp == 0;
	}

	public void setSkin(int i)
	{
		skin = i;
	}

	public Sprite getSprite()
	{
		return sprites[skin];
	}

	public string getName()
	{
		var nickName = NickNameManager.instance.get();
		if (string.IsNullOrEmpty(nickName))
			return TextLang.get("player");
		else
			return nickName;
	}

	public void levelChange()
	{
		float bonus = 0;
		for (int i = 0; i < Stars.instance.rank; i++)
		{
			float v = (i + 1) * 2 * 0.05f;
			// Each rank adds at least 1, and more from rank index 10 up: rank 12 sums to 12.3,
			// giving maxHP +12 and maxMP +6.
			bonus += Mathf.Max(1.0f, v);
		}
		maxHP = startHP + (int)bonus;
		maxMP = startMP + (int)(bonus * 0.5f);
		restoreHP();
		restoreMP();
	}

	public override void save()
	{
		if (!loaded)
			return;
		SecurePrefs.instance.set("player-skin", skin);
	}

	public override void load()
	{
		skin = SecurePrefs.instance.getInt("player-skin", 0);
		loaded = true;
	}
}
