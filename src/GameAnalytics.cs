/*
 * Sends gameplay, purchase, ad and UI events to two analytics back ends, the Facebook SDK and
 * Firebase Analytics, using one shared set of event and parameter names. Each public method builds
 * its payload twice, once as a string-keyed dictionary for Facebook and once as a Parameter array
 * for Firebase. Each copy is sent only when its back end is ready: FB.IsInitialized for Facebook
 * and Extension.IsPlayServicesAvailable for Firebase. If a back end is not ready, the event is
 * dropped for it rather than queued. The class keeps no state of its own; it reads level versions,
 * max level, first-run time and plane levels from PlayerPrefsManager and DataManager.
 */
using Facebook.Unity;
using Firebase.Analytics;
using System;
using System.Collections.Generic;

public class GameAnalytics : SingletonObject<GameAnalytics>
{
    /// <summary>
    /// User property key that is set on Firebase only, written by SaveUserPropertiesMaxLevel.
    /// </summary>
    private const string USER_PROP_MAX_LEVEL = "latest_passed_level";
    /// <summary>
    /// These format strings take the level number in {0}, and LogPassStage picks one by difficulty
    /// 1, 2 or 3, so level 5 on difficulty 2 gives pass_stage_5_normal.
    /// </summary>
    private const string LOG_EVENT_PASS_STAGE_x_EASY = "pass_stage_{0}_easy";
    private const string LOG_EVENT_PASS_STAGE_x_NORMAL = "pass_stage_{0}_normal";
    private const string LOG_EVENT_PASS_STAGE_x_HARD = "pass_stage_{0}_hard";
    private const string LOG_EVENT_LOSE_STAGE = "lose_stage";
    private const string LOG_EVENT_LOSE_CONTINUOUS = "lose_contiuous";
    private const string LOG_EVENT_TAP_BUTTON = "tap_button";
    /// <summary>
    /// Prefix joined with the day number in LogRetention, so day 7 gives retention_7.
    /// </summary>
    private const string LOG_EVENT_RETENTION_ = "retention_";
    private const string LOG_EVENT_PAUSE = "pause";
    private const string LOG_EVENT_UNPAUSE = "unpause";
    private const string LOG_EVENT_SHARE = "share";

    private const string LOG_PARAM_STAGE = "stage";
    private const string LOG_PARAM_DIFFICULTY = "difficulty";
    private const string LOG_PARAM_TYPE = "type";

    private const string LOG_PARAM_WIN_TIME = "win_time";
    private const string LOG_PARAM_LOSE_COUNT = "lose_count";
    private const string LOG_PARAM_LEVEL_VERSION = "level_version";
    private const string LOG_PARAM_LOSE_POSITION = "lose_position";
    private const string LOG_PARAM_PLAYER_PLANE_INDEX = "player_plane_index";
    private const string LOG_PARAM_PLAYER_PLANE_LEVEL = "player_plane_level";
    private const string LOG_PARAM_PREITEMS = "preitems";
    private const string LOG_PARAM_BUTTON_NAME = "button_name";
    private const string LOG_PARAM_BUTTON_SCREEN = "button_screen";
    private const string LOG_PARAM_IN_APP_PACKAGE = "package_name";
    private const string LOG_PARAM_MAX_LEVEL = "max_level";
    /// <summary>
    /// Prefix joined with a one-based plane position in LogPurchase, giving plane_1, plane_2 and so
    /// on.
    /// </summary>
    private const string LOG_PARAM_PLANE_ = "plane_";
    private const string LOG_PARAM_PURCHASE_TIME = "purchase_time";
    private const string LOG_PARAM_VIRTUAL_CURRENCY_NAME = "virtual_currency_name";
    private const string LOG_PARAM_VALUE = "value";

    /// <summary>
    /// Sends the level as a string because Firebase user properties are string-valued; nothing goes
    /// to Facebook.
    /// </summary>
    public void SaveUserPropertiesMaxLevel(int level)
    {
        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.SetUserProperty(USER_PROP_MAX_LEVEL, level.ToString());
        }
    }

    /// <summary>
    /// Logs a cleared stage as Facebook's achieved-level event and Firebase's level-up event, both
    /// with difficulty, win time, lose count, level and level version; milestone levels also get a
    /// named per-difficulty event.
    /// </summary>
    public void LogPassStage(int level, int diff, double winTime, int loseCount)
    {
        int levelVersion = 0;
        // The level is one-based and indexes campaignVersions at level - 1; a level past the end
        // of the array keeps version 0, so level 12 with 10 versions logs version 0.
        if (level <= PlayerPrefsManager.campaignVersions.Length)
        {
            levelVersion = PlayerPrefsManager.campaignVersions[level - 1];
        }

        if (FB.IsInitialized)
        {
            var fbparams = new Dictionary<string, object>();
            fbparams[LOG_PARAM_DIFFICULTY] = diff;
            fbparams[LOG_PARAM_WIN_TIME] = winTime;
            fbparams[LOG_PARAM_LOSE_COUNT] = loseCount;
            fbparams[AppEventParameterName.Level] = level;
            fbparams[LOG_PARAM_LEVEL_VERSION] = levelVersion;
            FB.LogAppEvent(AppEventName.AchievedLevel, parameters: fbparams);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            var parameters = new List<Parameter>();
            parameters.Add(new Parameter(LOG_PARAM_DIFFICULTY, diff));
            parameters.Add(new Parameter(LOG_PARAM_WIN_TIME, winTime));
            parameters.Add(new Parameter(LOG_PARAM_LOSE_COUNT, loseCount));
            parameters.Add(new Parameter(FirebaseAnalytics.ParameterLevel, level));
            parameters.Add(new Parameter(LOG_PARAM_LEVEL_VERSION, levelVersion));
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, parameters.ToArray());
        }

        // Only the listed milestone levels send the extra named event; any other level matches no
        // case and logs nothing more.
        switch (level)
        {
            case 1:
            case 5:
            case 10:
            case 15:
            case 20:
            case 30:
            case 40:

                // This default applies when diff is not 1, 2 or 3, and the event name is then just
                // the level number, such as 20.
                string passEventFormat = "{0}";
                switch (diff)
                {
                    case 1:
                        passEventFormat = LOG_EVENT_PASS_STAGE_x_EASY;
                        break;
                    case 2:
                        passEventFormat = LOG_EVENT_PASS_STAGE_x_NORMAL;
                        break;
                    case 3:
                        passEventFormat = LOG_EVENT_PASS_STAGE_x_HARD;
                        break;

                }
                // The same formatted name goes to both back ends, with no parameters.
                if (FB.IsInitialized)
                {
                    FB.LogAppEvent(string.Format(passEventFormat, level));
                }
                if (Extension.IsPlayServicesAvailable())
                {
                    FirebaseAnalytics.LogEvent(string.Format(passEventFormat, level));
                }

                break;
        }
    }

    /// <summary>
    /// Reports a lost stage under one custom event name with the same eight parameters on both back
    /// ends; the level version is looked up exactly as in LogPassStage.
    /// </summary>
    public void LogLoseStage(int level, int diff, int losePosition, int planeIndex, int planeLevel, int preitems, int loseCount)
    {
        int levelVersion = 0;
        if (level <= PlayerPrefsManager.campaignVersions.Length)
        {
            levelVersion = PlayerPrefsManager.campaignVersions[level - 1];
        }

        if (FB.IsInitialized)
        {
            var fbparams = new Dictionary<string, object>();
            fbparams[LOG_PARAM_STAGE] = level;
            fbparams[LOG_PARAM_DIFFICULTY] = diff;
            fbparams[LOG_PARAM_LOSE_POSITION] = losePosition;
            fbparams[LOG_PARAM_PLAYER_PLANE_INDEX] = planeIndex;
            fbparams[LOG_PARAM_PLAYER_PLANE_LEVEL] = planeLevel;
            fbparams[LOG_PARAM_PREITEMS] = preitems;
            fbparams[LOG_PARAM_LOSE_COUNT] = loseCount;
            fbparams[LOG_PARAM_LEVEL_VERSION] = levelVersion;

            FB.LogAppEvent(LOG_EVENT_LOSE_STAGE, parameters: fbparams);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            var parameters = new List<Parameter>();
            parameters.Add(new Parameter(LOG_PARAM_STAGE, level));
            parameters.Add(new Parameter(LOG_PARAM_DIFFICULTY, diff));
            parameters.Add(new Parameter(LOG_PARAM_LOSE_POSITION, losePosition));
            parameters.Add(new Parameter(LOG_PARAM_PLAYER_PLANE_INDEX, planeIndex));
            parameters.Add(new Parameter(LOG_PARAM_PLAYER_PLANE_LEVEL, planeLevel));
            parameters.Add(new Parameter(LOG_PARAM_PREITEMS, preitems));
            parameters.Add(new Parameter(LOG_PARAM_LOSE_COUNT, loseCount));
            parameters.Add(new Parameter(LOG_PARAM_LEVEL_VERSION, levelVersion));

            FirebaseAnalytics.LogEvent(LOG_EVENT_LOSE_STAGE, parameters.ToArray());
        }
    }

    /// <summary>
    /// Sends only on every third loss: a loseCount of 3, 6 or 9 passes the modulo test, while 4 or
    /// 5 does not; 0 also passes, so a call with zero still sends an event.
    /// </summary>
    public void LogLoseContinuous(int loseCount)
    {
        if (loseCount % 3 == 0)
        {
            if (FB.IsInitialized)
            {
                var fbparams = new Dictionary<string, object>();
                fbparams[LOG_PARAM_LOSE_COUNT] = loseCount;
                FB.LogAppEvent(LOG_EVENT_LOSE_CONTINUOUS, parameters: fbparams);
            }

            if (Extension.IsPlayServicesAvailable())
            {
                var parameters = new List<Parameter>();
                parameters.Add(new Parameter(LOG_PARAM_LOSE_COUNT, loseCount));
                FirebaseAnalytics.LogEvent(LOG_EVENT_LOSE_CONTINUOUS, parameters.ToArray());
            }
        }
    }

    public void LogTapButton(string name, string screen)
    {
        if (FB.IsInitialized)
        {
            var fbparams = new Dictionary<string, object>();
            fbparams[LOG_PARAM_BUTTON_NAME] = name;
            fbparams[LOG_PARAM_BUTTON_SCREEN] = screen;
            FB.LogAppEvent(LOG_EVENT_TAP_BUTTON, parameters: fbparams);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            var parameters = new List<Parameter>();
            parameters.Add(new Parameter(LOG_PARAM_BUTTON_NAME, name));
            parameters.Add(new Parameter(LOG_PARAM_BUTTON_SCREEN, screen));
            FirebaseAnalytics.LogEvent(LOG_EVENT_TAP_BUTTON, parameters.ToArray());
        }
    }

    /// <summary>
    /// Builds both payloads in step before checking either back end, so the plane loop runs even
    /// when neither back end is ready.
    /// </summary>
    public void LogPurchase(decimal price, string currency, string productId)
    {
        // Time since first run, as DeltaHour computes it from the current UTC time in Java
        // timestamp form against PlayerPrefsManager.firstRun.
        var delta = (DateTime.UtcNow.ToJavaTimeStamp()).DeltaHour(PlayerPrefsManager.firstRun);

        var fbparams = new Dictionary<string, object>();
        fbparams[LOG_PARAM_IN_APP_PACKAGE] = productId;
        // Max level is sent as playerMaxLevel plus one, so a stored 9 is logged as 10.
        fbparams[LOG_PARAM_MAX_LEVEL] = PlayerPrefsManager.playerMaxLevel + 1;
        fbparams[LOG_PARAM_PURCHASE_TIME] = delta;

        var parameters = new List<Parameter>();
        // Firebase takes the price as a double value with a separate currency parameter, while
        // Facebook receives it below as a float amount through FB.LogPurchase.
        parameters.Add(new Parameter(FirebaseAnalytics.ParameterValue, (double)price));
        parameters.Add(new Parameter(FirebaseAnalytics.ParameterCurrency, currency));
        parameters.Add(new Parameter(LOG_PARAM_IN_APP_PACKAGE, productId));
        parameters.Add(new Parameter(LOG_PARAM_MAX_LEVEL, PlayerPrefsManager.playerMaxLevel + 1));
        parameters.Add(new Parameter(LOG_PARAM_PURCHASE_TIME, delta));

        // The loop length comes from DataManager's playerPlanes, but each level is read from
        // PlayerPrefsManager.playerPlaneDataList at the same index, so that list must hold at
        // least as many entries.
        for (int i = 0; i < SingletonScriptableObject<DataManager>.Instance.playerPlanes.Length; i++)
        {
            var plane = PlayerPrefsManager.playerPlaneDataList[i];
            // Keys are one-based, so index 0 is logged as plane_1 in both payloads.
            fbparams[LOG_PARAM_PLANE_ + (i + 1)] = plane.currentLevel;
            parameters.Add(new Parameter(LOG_PARAM_PLANE_ + (i + 1), plane.currentLevel));
        }

        if (FB.IsInitialized)
        {
            FB.LogPurchase(amount: (float)price, currency: currency, parameters: fbparams);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase, parameters.ToArray());
        }
    }

    /// <summary>
    /// The event name is built per day with no parameters, so each distinct day value becomes a
    /// separate event name on both back ends.
    /// </summary>
    public void LogRetention(int day)
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LOG_EVENT_RETENTION_ + day);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.LogEvent(LOG_EVENT_RETENTION_ + day);
        }
    }

    /// <summary>
    /// Ad and promotion clicks reuse standard commerce event names on both sides: interstitial maps
    /// to added payment info, banner to added to cart, rewarded video to added to wishlist, and
    /// icon promotion to checkout.
    /// </summary>
    public void LogClickInterstitials()
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(AppEventName.AddedPaymentInfo);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddPaymentInfo);
        }
    }

    public void LogClickBanner()
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(AppEventName.AddedToCart);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddToCart);
        }
    }

    public void LogFinishVideoReward()
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(AppEventName.AddedToWishlist);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddToWishlist);
        }
    }

    public void LogClickIconPromotion()
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(AppEventName.InitiatedCheckout);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventBeginCheckout);
        }
    }

    /// <summary>
    /// One method covers both directions, with isPause choosing between the pause and unpause event
    /// names.
    /// </summary>
    public void LogPauseGame(bool isPause)
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(isPause ? LOG_EVENT_PAUSE : LOG_EVENT_UNPAUSE);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            FirebaseAnalytics.LogEvent(isPause ? LOG_EVENT_PAUSE : LOG_EVENT_UNPAUSE);
        }

    }

    /// <summary>
    /// Facebook gets content type, a custom currency-name key and value, while Firebase gets its
    /// standard item name, virtual currency name and value keys for the same three arguments.
    /// </summary>
    public void LogSpentVirtualCurrency(string item, string money, int value)
    {
        if (FB.IsInitialized)
        {
            var fbparams = new Dictionary<string, object>();
            fbparams[AppEventParameterName.ContentType/*fb_content_type */] = item;
            fbparams[LOG_PARAM_VIRTUAL_CURRENCY_NAME] = money;
            fbparams[LOG_PARAM_VALUE] = value;

            FB.LogAppEvent(AppEventName.SpentCredits, parameters: fbparams);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            var parameters = new List<Parameter>();
            parameters.Add(new Parameter(FirebaseAnalytics.ParameterItemName, item));
            parameters.Add(new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, money));
            parameters.Add(new Parameter(FirebaseAnalytics.ParameterValue, value));
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, parameters.ToArray());
        }
    }


    /// <summary>
    /// Both payloads use Firebase's content type constant as the key for type; Facebook gets the
    /// custom share event and Firebase its standard share event.
    /// </summary>
    public void LogShare(string type)
    {
        if (FB.IsInitialized)
        {
            var fbparams = new Dictionary<string, object>
            {
                [FirebaseAnalytics.ParameterContentType] = type
            };


            FB.LogAppEvent(LOG_EVENT_SHARE, parameters: fbparams);
        }

        if (Extension.IsPlayServicesAvailable())
        {
            var parameters = new List<Parameter>();
            parameters.Add(new Parameter(FirebaseAnalytics.ParameterContentType, type));
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventShare, parameters.ToArray());
        }
    }
}
