// Stand-in for I2 Localization's LocalizedString: a term (serialized as "term") that reads as its translation.
using System;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
    public struct LocalizedString
    {
        [SerializeField]
        private string term;

        public LocalizedString(string term)
        {
            this.term = term;
        }

        public string mTerm
        {
            get { return term ?? ""; }
            set { term = value; }
        }

        public override string ToString() => LocalizationManager.GetTranslation(mTerm);
        public static implicit operator string(LocalizedString s) => s.ToString();
        public static implicit operator LocalizedString(string term) => new LocalizedString(term);
    }
}
