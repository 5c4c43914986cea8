/*
 * Lists other players and lets the player view their saves. showList fetches the cloud player list
 * without the local player, keeps it for cacheSeconds, and rebuilds one row per player.
 * startViewUser saves every SaveLoad, downloads the chosen player's data and hands it to
 * SecurePrefs; the mode change then makes each SaveLoad reload. stopView returns to the player's
 * own data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerSocial : MonoBehaviour
{
	public static MultiplayerSocial instance;

	public GameObject listView;
	public DataCloudItem itemBase;
	public GameObject viewView;
	public Text viewName;
	public float cacheSeconds = 300;

	CacheItem cache;

	void Awake()
	{
		instance = this;
	}

	public bool isView()
	{
		return !SecurePrefs.instance.isNormalMode();
	}

	// Shows another player's data; the SaveLoads reload on the mode change
	public void startViewUser(PlayerInfo info)
	{
		if (isView())
			return;
		// Saving first stores the player's own progress before the mode switch.
		foreach (SaveLoad s in FindObjectsOfType<SaveLoad>())
			s.save();
		Dictionary<string, string> data = SaveCloud.download(info.uid);
		// An empty download counts as a failure, and the mode stays unchanged.
		if (data.Count == 0)
		{
			MsgManager.show(TextLang.get("multiplayer_failed"));
			return;
		}
		SecurePrefs.instance.startView(data);
		listView.SetActive(false);
		viewView.SetActive(true);
		viewName.text = info.name;
		MenuManager.instance.goMainMenu();
	}

	// Back to the player's own data; what is hidden on the way saves into the viewed data
	public void stopView()
	{
		viewView.SetActive(false);
		MenuManager.instance.goMainMenu();
		SecurePrefs.instance.stopView();
	}

	public void showList()
	{
		// With the default 300 seconds, a list older than five minutes is fetched again.
		if (cache == null || (DateTime.Now - cache.date).TotalSeconds > cacheSeconds)
		{
			cache = new CacheItem();
			cache.key = "players";
			cache.date = DateTime.Now;
			cache.data = new List<PlayerInfo>();
			foreach (CloudPlayer p in SaveCloud.list())
			{
				if (p.id == SaveCloud.localId())
					continue;
				PlayerInfo info = new PlayerInfo();
				info.uid = p.id;
				info.name = p.name;
				cache.data.Add(info);
			}
		}
		listView.SetActive(true);
		while (listView.transform.childCount > 0)
			DestroyImmediate(listView.transform.GetChild(0).gameObject);
		foreach (PlayerInfo info in cache.data)
		{
			GameObject g = Instantiate(itemBase.gameObject);
			g.name = info.uid; // a row a player
			g.transform.SetParent(listView.transform, false);
			g.GetComponent<DataCloudItem>().build(info);
		}
	}
}
