// The game's generated term list for I2 Localization: one property per term, looked up in the current language.
namespace I2.Loc
{
    /// <summary>
    /// Holds no state: each getter calls LocalizationManager.GetTranslation again on every read. A
    /// string a caller keeps stays in the language that was current when it was read, so after a
    /// language change the property must be read again.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary>
        /// Each getter passes a key equal to its own name, and the properties run in ordinal order
        /// of key. Renaming a property leaves the term it looks up unchanged, while editing the
        /// literal points the property at another term.
        /// </summary>
        public static string achievement_collect_coin { get { return LocalizationManager.GetTranslation("achievement_collect_coin"); } }
        public static string achievement_collect_star { get { return LocalizationManager.GetTranslation("achievement_collect_star"); } }
        public static string achievement_combo { get { return LocalizationManager.GetTranslation("achievement_combo"); } }
        public static string achievement_complete { get { return LocalizationManager.GetTranslation("achievement_complete"); } }
        public static string achievement_kill { get { return LocalizationManager.GetTranslation("achievement_kill"); } }
        public static string achievement_kill_boss { get { return LocalizationManager.GetTranslation("achievement_kill_boss"); } }
        public static string achievement_pass_easy { get { return LocalizationManager.GetTranslation("achievement_pass_easy"); } }
        public static string achievement_pass_hard { get { return LocalizationManager.GetTranslation("achievement_pass_hard"); } }
        public static string achievement_pass_normal { get { return LocalizationManager.GetTranslation("achievement_pass_normal"); } }
        public static string achievement_upgrade { get { return LocalizationManager.GetTranslation("achievement_upgrade"); } }
        public static string big_sale { get { return LocalizationManager.GetTranslation("big_sale"); } }
        public static string claim { get { return LocalizationManager.GetTranslation("claim"); } }
        public static string congrat { get { return LocalizationManager.GetTranslation("congrat"); } }
        public static string double_value { get { return LocalizationManager.GetTranslation("double_value"); } }
        public static string easy { get { return LocalizationManager.GetTranslation("easy"); } }
        public static string free_gift { get { return LocalizationManager.GetTranslation("free_gift"); } }
        public static string general_error { get { return LocalizationManager.GetTranslation("general_error"); } }
        public static string good { get { return LocalizationManager.GetTranslation("good"); } }
        public static string got_gift { get { return LocalizationManager.GetTranslation("got_gift"); } }
        public static string hard { get { return LocalizationManager.GetTranslation("hard"); } }
        public static string invite_result_duplicate { get { return LocalizationManager.GetTranslation("invite_result_duplicate"); } }
        public static string invite_result_max { get { return LocalizationManager.GetTranslation("invite_result_max"); } }
        public static string item_damage { get { return LocalizationManager.GetTranslation("item_damage"); } }
        public static string item_health { get { return LocalizationManager.GetTranslation("item_health"); } }
        public static string item_skill { get { return LocalizationManager.GetTranslation("item_skill"); } }
        public static string item_support { get { return LocalizationManager.GetTranslation("item_support"); } }
        public static string mission_boss { get { return LocalizationManager.GetTranslation("mission_boss"); } }
        public static string mission_health { get { return LocalizationManager.GetTranslation("mission_health"); } }
        public static string mission_kill { get { return LocalizationManager.GetTranslation("mission_kill"); } }
        public static string mission_percent_kill { get { return LocalizationManager.GetTranslation("mission_percent_kill"); } }
        public static string mission_survive { get { return LocalizationManager.GetTranslation("mission_survive"); } }
        public static string no_internet { get { return LocalizationManager.GetTranslation("no_internet"); } }
        public static string normal { get { return LocalizationManager.GetTranslation("normal"); } }
        public static string noti_full_energy { get { return LocalizationManager.GetTranslation("noti_full_energy"); } }
        public static string perfect { get { return LocalizationManager.GetTranslation("perfect"); } }
        /// <summary>
        /// The literal keeps its spelling letter for letter because it must equal the term's name
        /// in the language source; respelling it here alone would look up a different term.
        /// </summary>
        public static string purchase_fail_unknow { get { return LocalizationManager.GetTranslation("purchase_fail_unknow"); } }
        public static string quit_confirm { get { return LocalizationManager.GetTranslation("quit_confirm"); } }
        public static string rate { get { return LocalizationManager.GetTranslation("rate"); } }
        public static string rate_des { get { return LocalizationManager.GetTranslation("rate_des"); } }
        public static string rate_us { get { return LocalizationManager.GetTranslation("rate_us"); } }
        public static string stage { get { return LocalizationManager.GetTranslation("stage"); } }
        public static string stage_locked { get { return LocalizationManager.GetTranslation("stage_locked"); } }
        public static string stage_locked_order { get { return LocalizationManager.GetTranslation("stage_locked_order"); } }
        public static string stage_locked_star { get { return LocalizationManager.GetTranslation("stage_locked_star"); } }
        public static string stage_locked_unavailable { get { return LocalizationManager.GetTranslation("stage_locked_unavailable"); } }
        public static string video_skip { get { return LocalizationManager.GetTranslation("video_skip"); } }
        public static string video_unavailable { get { return LocalizationManager.GetTranslation("video_unavailable"); } }
        public static string watch { get { return LocalizationManager.GetTranslation("watch"); } }
        public static string watch_ad_confirm { get { return LocalizationManager.GetTranslation("watch_ad_confirm"); } }
        public static string yes { get { return LocalizationManager.GetTranslation("yes"); } }
    }
}
