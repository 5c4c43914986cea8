/*
 * Sends game events to two analytics back ends, Firebase and Unity Analytics, through static
 * methods that callers use without holding a reference. Each logging method first calls valid()
 * and drops the event unless it passes. It then sends the event to each back end whose static flag
 * is on. Firebase calls are wrapped in try blocks that discard any exception, so the Unity call
 * and the caller still run, while Unity calls are not wrapped. Start is the one path that sends an
 * event without valid().
 */
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;

public class Analytics : MonoBehaviour {
	/// <summary>
	/// Assigned in Start; none of the static logging methods read it.
	/// </summary>
	public static Analytics instance;

	/// <summary>
	/// Static switches for the back ends, read by every logging method; Firebase and Unity start
	/// on.
	/// </summary>
	static bool firebaseActive = true;
	static bool unityActive   = true;
	static bool googleActive;

	/// <summary>
	/// valid() returns false whenever "LicenseCheckFailed" is 1, so this event is sent directly,
	/// without that gate, to the active back ends.
	/// </summary>
	void Start() {
		instance = this;
		if (SecurePrefs.instance.getInt("LicenseCheckFailed") == 1) {
			if (firebaseActive) {
				FirebaseAnalytics.LogEvent("License_check_failed");
			}
			if (unityActive) {
				UnityEngine.Analytics.Analytics.CustomEvent("License_check_failed");
			}
		}
	}

    /// <summary>
    /// Sends a bare event name with no parameters.
    /// </summary>
    public static void LogEvent(string name)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                // Catching here keeps a Firebase failure from stopping the Unity event below.
                try
                {
                    FirebaseAnalytics.LogEvent(name);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent(name);
            }
        }
    }

    /// <summary>
    /// Firebase gets a value parameter only for positive values: value 0 gives two parameters (item
    /// name, quantity 1), value 5 gives three with value 5, and a negative value is left out like
    /// 0.
    /// </summary>
    public static void LogEvent(string e, string name, int value = 0)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] parameters = new Parameter[value > 0 ? 3 : 2];
                    parameters[0] = new Parameter(FirebaseAnalytics.ParameterItemName, name);
                    // Quantity is always the constant 1, whatever value is passed.
                    parameters[1] = new Parameter(FirebaseAnalytics.ParameterQuantity, 1);
                    if (value > 0)
                    {
                        parameters[2] = new Parameter(FirebaseAnalytics.ParameterValue, value);
                    }
                    FirebaseAnalytics.LogEvent(e, parameters);
                }
                catch (Exception ex)
                {
                }
            }
            if (unityActive)
            {
                // Unlike the Firebase event, Unity always receives "value", including 0 or
                // negative numbers.
                UnityEngine.Analytics.Analytics.CustomEvent(e, new Dictionary<string, object>
                    {
                        { "name", name},
                        { "value", value}
                        });
            }
        }
    }

    /// <summary>
    /// Same scheme as the two-argument overload with an extra item category: value 0 gives three
    /// Firebase parameters, value 7 gives four.
    /// </summary>
    public static void LogEvent(string e, string category, string name, int value = 0)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] parameters = new Parameter[value > 0 ? 4 : 3];
                    parameters[0] = new Parameter(FirebaseAnalytics.ParameterItemName, name);
                    parameters[1] = new Parameter(FirebaseAnalytics.ParameterItemCategory, category);
                    parameters[2] = new Parameter(FirebaseAnalytics.ParameterQuantity, 1);
                    if (value > 0)
                    {
                        parameters[3] = new Parameter(FirebaseAnalytics.ParameterValue, value);
                    }
                    FirebaseAnalytics.LogEvent(e, parameters);
                }
                catch (Exception ex)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent(e, new Dictionary<string, object>
                    {
                        { "name", name},
                        { "category", category},
                        { "value", value}
                        });
            }
        }
    }

    /// <summary>
    /// Uses Firebase's standard earn-virtual-currency event with currency "Coins"; Unity gets a
    /// custom "Earn_Coins" event holding only the amount.
    /// </summary>
    public static void logEarnCoins(int coins)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] Params = {
                    new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"),
                    new Parameter(FirebaseAnalytics.ParameterValue, coins)
                    };
                    FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, Params);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("Earn_Coins", new Dictionary<string, object>
                    {
                        { "value", coins},
                        });
            }
        }
    }
    /// <summary>
    /// Sends the gem amount under the currency name "Gems".
    /// </summary>
    public static void logEarnGems(int gems)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] Params = {
                    new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Gems"),
                    new Parameter(FirebaseAnalytics.ParameterValue, gems)
                    };
                    FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, Params);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("Earn_Gems", new Dictionary<string, object>
                    {
                        { "value", gems},
                        });
            }
        }
    }

    /// <summary>
    /// Firebase gets the standard spend-virtual-currency event with currency "Coins" and the
    /// amount; Unity gets "Spent_Coins" with the amount alone.
    /// </summary>
    public static void logSpentCoins(string name, int coins)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] Params = {
                        new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"),
                        new Parameter(FirebaseAnalytics.ParameterValue, coins)
                        };
                    FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, Params);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("Spent_Coins", new Dictionary<string, object>
                    {
                        { "value", coins},
                        });
            }
        }
    }

    /// <summary>
    /// Gem counterpart of logSpentCoins, with currency "Gems" and Unity event "Spent_Gems".
    /// </summary>
    public static void logSpentGems(string name, int gems)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] Params = {
                        new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Gems"),
						new Parameter(FirebaseAnalytics.ParameterValue, gems)
						};
					FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, Params);
				}
                catch (Exception e)
                {
                }
            }
            if (unityActive)
			{
				UnityEngine.Analytics.Analytics.CustomEvent("Spent_Gems", new Dictionary<string, object>
					{
						{ "value", gems},
						});
			}
		}
	}

	/// <summary>
	/// Reports the level as Firebase's standard level-up event and as a Unity "Level_Up" event
	/// keyed "level".
	/// </summary>
	public static void LogLevel(int level) {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] Params = {
                        new Parameter(FirebaseAnalytics.ParameterLevel, level)
                    };
                    FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, Params);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("Level_Up", new Dictionary<string, object>
                    { 
                        { "level", level }
                    });
            }
        }
    }

    /// <summary>
    /// The name travels as the achievement id for Firebase and under the key "name" for Unity.
    /// </summary>
    public static void LogAchievement(string name)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] Params = {
                        new Parameter (FirebaseAnalytics.ParameterAchievementId, name)
                        };
                    FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventUnlockAchievement, Params);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("Unlock_Achievement", new Dictionary<string, object>
                    {
                        { "name", name}
                    });
            }
        }
    }

    
	/// <summary>
	/// The list name is sent to Firebase as an item category and to Unity under "name", with event
	/// "View_Items".
	/// </summary>
	public static void LogViewItemList(string name) {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    Parameter[] Params = {
                        new Parameter(FirebaseAnalytics.ParameterItemCategory, name)
					};
                    FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventViewItemList, Params);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("View_Items", new Dictionary<string, object>
                    {
                        { "name", name}
                    });
            }
        }
    }

    /// <summary>
    /// Firebase receives the fixed screen name "Screen" with a null class; the name argument
    /// reaches only the Unity event.
    /// </summary>
    public static void LogScreen (string name)
    {
        if (valid())
        {
            if (firebaseActive)
            {
                try
                {
                    FirebaseAnalytics.SetCurrentScreen("Screen", null);
                }
                catch (Exception e)
                {
                }
            }
            if (unityActive)
            {
                UnityEngine.Analytics.Analytics.CustomEvent("Screen", new Dictionary<string, object>
                    {
                        { "name", name}
                    });
            }
        }
	}

    /// <summary>
    /// All four conditions must hold; evaluation stops at the first false one, so SecurePrefs and
    /// MultiplayerSocial.instance are reached only after both money checks pass. Example:
    /// getReached() returning 1499 passes the first check, 1500 fails it and no event is sent.
    /// </summary>
    private static bool valid()
    {
        return PremiumMoney.getReached() < 1500
            && Money.getReached() < 10000000
            && SecurePrefs.instance.getInt("LicenseCheckFailed") != 1
            && !MultiplayerSocial.instance.isView();
    }

    /// <summary>
    /// Goes through the two-argument LogEvent with event "Exception" and the message as item name;
    /// value defaults to 0, so Firebase gets two parameters.
    /// </summary>
    public static void LogException (string message, bool b)
    {
        LogEvent ("Exception", message);
	}
}
