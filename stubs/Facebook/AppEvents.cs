// Stand-in for the Facebook SDK (Facebook.Unity): the app-event name constants the game logs with.
namespace Facebook.Unity
{
    /// <summary>
    /// Holds only some of the SDK's AppEventName constants.
    /// </summary>
    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
        public const string AddedPaymentInfo = "fb_mobile_add_payment_info";
        public const string AddedToCart = "fb_mobile_add_to_cart";
        public const string AddedToWishlist = "fb_mobile_add_to_wishlist";
        public const string InitiatedCheckout = "fb_mobile_initiated_checkout";
        public const string SpentCredits = "fb_mobile_spent_credits";
    }

    public static class AppEventParameterName
    {
        public const string Level = "fb_level";
        public const string ContentType = "fb_content_type";
    }
}
