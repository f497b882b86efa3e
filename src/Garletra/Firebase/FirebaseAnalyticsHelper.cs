/*
 * Turns plain strings and numbers into Firebase Parameter objects and passes them to
 * FirebaseAnalytics.LogEvent under its name constants, so event and parameter names are written
 * only here; FreeGiftController.Claim, for one, reports its eggs through EventEarnVirtualCurrency.
 */
using Firebase.Analytics;

namespace Garletra.Firebase.Analytics
{
    /// <summary>
    /// Shorthands for the game's analytics; each call logs exactly one event, the named ones under
    /// Firebase's standard event and parameter names.
    /// </summary>
    public static class FirebaseAnalyticsHelper
    {
        public static void EventCustom(string name)
        {
            FirebaseAnalytics.LogEvent(name);
        }

        /// <summary>
        /// The caller builds the Parameter objects itself; the array becomes the params argument of
        /// LogEvent.
        /// </summary>
        public static void EventCustom(string name, Parameter[] parameters)
        {
            FirebaseAnalytics.LogEvent(name, parameters);
        }

        /// <summary>
        /// The value is sent as text, so the caller formats any number before passing it.
        /// </summary>
        public static void EventCustom(string name, string parameterName, string value)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, value);
        }

        public static void EventSelectContent(string contentType, string itemId)
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent,
                new Parameter(FirebaseAnalytics.ParameterContentType, contentType),
                new Parameter(FirebaseAnalytics.ParameterItemId, itemId));
        }

        public static void EventLevelUp(int level)
        {
            // The level goes in as a number, not as text.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, FirebaseAnalytics.ParameterLevel, level);
        }

        public static void EventTutorialBegin()
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
        }

        public static void EventTutorialComplete()
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
        }

        public static void EventEarnVirtualCurrency(string currency, long value)
        {
            // Claim with 20 coins calls this with ("eggs", 20), giving earn_virtual_currency with
            // virtual_currency_name eggs and value 20.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency,
                new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currency),
                new Parameter(FirebaseAnalytics.ParameterValue, value));
        }

        /// <summary>
        /// Item is what the currency bought, e.g. "character".
        /// </summary>
        public static void EventSpendVirtualCurrency(string item, string currency, long value)
        {
            // Item and currency are both strings, so a call with the two swapped still compiles
            // and logs them under each other's names.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency,
                new Parameter(FirebaseAnalytics.ParameterItemName, item),
                new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currency),
                new Parameter(FirebaseAnalytics.ParameterValue, value));
        }
    }
}
