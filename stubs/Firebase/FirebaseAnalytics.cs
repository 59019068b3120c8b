// Stand-in for Firebase Analytics (Firebase.Analytics): events and user properties become log lines.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAddPaymentInfo = "add_payment_info";
        public const string EventAddToCart = "add_to_cart";
        public const string EventAddToWishlist = "add_to_wishlist";
        public const string EventBeginCheckout = "begin_checkout";
        public const string EventEcommercePurchase = "ecommerce_purchase";
        public const string EventLevelUp = "level_up";
        public const string EventShare = "share";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventViewItem = "view_item";

        public const string ParameterContentType = "content_type";
        public const string ParameterCurrency = "currency";
        public const string ParameterItemName = "item_name";
        public const string ParameterLevel = "level";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        /// <summary>
        /// Any name is logged; Firebase Analytics drops events whose names exceed 40 characters or
        /// use a reserved prefix.
        /// </summary>
        public static void LogEvent(string name)
        {
            Debug.Log("[Firebase] event " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("[Firebase] event " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
        }

        /// <summary>
        /// A null value only logs an empty value here, whereas Firebase Analytics removes the user
        /// property.
        /// </summary>
        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("[Firebase] user property " + name + "=" + property);
        }
    }
}
