// Stand-in for the in-app purchase service: shows prices, every purchase answers unpaid.
using System;
using System.Linq;

public class ShopController
{
	public static ShopController instance = new ShopController();

	// "$n.99" where n is the number in the id / 100 (e.g. "500_gems" -> "$4.99").
	public string getPrice(string id)
	{
		string digits = new string(id.TakeWhile(char.IsDigit).ToArray());
		long n = digits.Length > 0 && digits.Length < 15 ? long.Parse(digits) : 0;
		return "$" + Math.Max(0, n / 100 - 1) + ".99";
	}

	public void BuyProductID(string id)
	{
		Console.WriteLine("[shop] purchase of " + id + " not paid");
	}
}
