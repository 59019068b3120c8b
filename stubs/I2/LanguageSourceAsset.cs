// Stand-in for I2 Localization's language source: the English terms, term -> text.
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSourceAsset : ScriptableObject
    {
        public SerializableDictionaryBase<string, string> terms = new SerializableDictionaryBase<string, string>();
    }
}
