// Stand-in for the subscription service: never subscribed, subscribing answers unpaid.
using System;

public class SubscribeManager
{
	public static SubscribeManager instance = new SubscribeManager();

	public string itemName = "";

	public bool isSubscribe()
	{
		return false;
	}

	public void subscribe()
	{
		Console.WriteLine("[subscribe] not paid");
	}

	// No subscription offer shows here.
	public bool isShow()
	{
		return false;
	}
}
