// Stand-in for I2 Localization: terms come from the English terms asset Resources/I2Languages (LanguageSourceAsset.terms).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, string> terms;

        public static string CurrentLanguage
        {
            // Always English here; I2 reports the language currently chosen.
            get { return "English"; }
        }

        private static Dictionary<string, string> Terms
        {
            get
            {
                if (terms == null)
                {
                    LanguageSourceAsset source = Resources.Load<LanguageSourceAsset>("I2Languages");
                    terms = source != null && source.terms != null ? new Dictionary<string, string>(source.terms) : new Dictionary<string, string>();
                    if (source == null)
                    {
                        Debug.LogWarning("I2: terms asset I2Languages not found");
                    }
                }
                return terms;
            }
        }

        /// <summary>
        /// Only the English terms are read: overrideLanguage and the RTL options have no effect,
        /// and applyParameters fills nothing in.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            if (string.IsNullOrEmpty(Term))
            {
                return Term;
            }
            if (Terms.TryGetValue(Term, out string text))
            {
                return text;
            }
            Debug.LogWarning("I2: missing term " + Term);
            return Term;
        }

        public static void ApplyLocalizationParams(ref string translation, Dictionary<string, object> parameters)
        {
            if (translation == null || parameters == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> p in parameters)
            {
                string value = p.Value == null ? "" : p.Value.ToString();
                translation = translation.Replace("{[" + p.Key + "]}", value).Replace("{" + p.Key + "}", value);
            }
        }
    }
}
