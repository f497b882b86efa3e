// Stand-in for the Firebase Analytics SDK (not the real plug-in): each logged event prints one
// line, `[Firebase] name k=v k=v`.
using System;
using System.Text;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventSelectContent = "select_content";
        public const string EventLevelUp = "level_up";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";

        public const string ParameterContentType = "content_type";
        public const string ParameterItemId = "item_id";
        public const string ParameterLevel = "level";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";
        public const string ParameterValue = "value";
        public const string ParameterItemName = "item_name";

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        /// <summary>
        /// Prints one console line and sends nothing, unlike the Firebase SDK, which queues the
        /// event for upload; every other overload ends here.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var line = new StringBuilder("[Firebase] ").Append(name);
            foreach (Parameter parameter in parameters)
            {
                line.Append(' ').Append(parameter.Name).Append('=').Append(parameter.Value);
            }

            Console.WriteLine(line.ToString());
        }
    }
}
