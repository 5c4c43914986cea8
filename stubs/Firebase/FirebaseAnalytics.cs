// Stand-in for the Firebase Analytics SDK: prints each event as one line "[firebase] NAME k=v ...".
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public readonly string name;
		public readonly string value;

		public Parameter(string name, string value) { this.name = name; this.value = value; }
		public Parameter(string name, long value) : this(name, value.ToString(CultureInfo.InvariantCulture)) { }
	}

	public static class FirebaseAnalytics
	{
		public const string EventEarnVirtualCurrency = "earn_virtual_currency";
		public const string EventSpendVirtualCurrency = "spend_virtual_currency";
		public const string EventLevelUp = "level_up";
		public const string EventUnlockAchievement = "unlock_achievement";
		public const string EventViewItemList = "view_item_list";
		public const string ParameterItemName = "item_name";
		public const string ParameterItemCategory = "item_category";
		public const string ParameterQuantity = "quantity";
		public const string ParameterValue = "value";
		public const string ParameterVirtualCurrencyName = "virtual_currency_name";
		public const string ParameterLevel = "level";
		public const string ParameterAchievementId = "achievement_id";

		public static void LogEvent(string name)
		{
			LogEvent(name, new Parameter[0]);
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			// This stub only writes the event to the console as one line; the real SDK sends it to
			// Firebase Analytics.
			Console.WriteLine(string.Concat(new[] { "[firebase] " + name }.Concat(parameters.Select(p => " " + p.name + "=" + p.value))));
		}

		public static void SetCurrentScreen(string screenName, string screenClass)
		{
			LogEvent("screen_view", new Parameter("screen_name", screenName), new Parameter("screen_class", screenClass ?? ""));
		}
	}
}
