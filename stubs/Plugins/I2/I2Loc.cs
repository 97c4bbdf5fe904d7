// Stand-in for the I2 Localization plug-in: terms, the current language, and Localize components that show a term's translation.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        internal static readonly List<Localize> Active = new List<Localize>();

        [SerializeField] string mTerm;

        public string Term => mTerm;

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize(true);
        }

        // Reached by SendMessage("OnLocalize", force) and when the component is enabled or the language changes.
        public void OnLocalize(bool Force = false)
        {
            if (string.IsNullOrEmpty(mTerm)) return;
            string text = LocalizationManager.GetTermTranslation(mTerm);
            var label = GetComponent<UILabel>();
            if (label != null) { label.text = text; return; }
            var uiText = GetComponent<UnityEngine.UI.Text>();
            if (uiText != null) { uiText.text = text; return; }
            var tmp = GetComponent<TMPro.TMP_Text>();
            if (tmp != null) tmp.text = text;
        }

        void OnEnable()
        {
            Active.Add(this);
            OnLocalize();
        }

        void OnDisable() => Active.Remove(this);
    }

    public static class LocalizationManager
    {
        static readonly Dictionary<string, string> codes = new Dictionary<string, string> { { "English", "en" } };
        internal static readonly Dictionary<string, string> Translations = new Dictionary<string, string>();

        static string currentCode = "en";

        public static string CurrentLanguage { get; private set; } = "English";

        // The term's translation in the current (or given) language; the term itself when none was registered.
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
        {
            if (Term == null) return null;
            string lang = overrideLanguage ?? CurrentLanguage;
            return Translations.TryGetValue(lang + "\n" + Term, out var text) || Translations.TryGetValue("\n" + Term, out text) ? text : Term;
        }

        // The loaded object of type T that the term's translation names (a component or asset before a GameObject of that name); null when none is.
        public static T GetTranslatedObjectByTermName<T>(string Term, string overrideLanguage = null) where T : Object
        {
            string name = GetTermTranslation(Term, overrideLanguage: overrideLanguage);
            return Resources.FindObjectsOfTypeAll<T>().Where(o => o.name == name).OrderBy(o => o is GameObject).FirstOrDefault();
        }

        public static string GetLanguageCode(string language)
        {
            if (codes.TryGetValue(language, out var code)) return code;
            foreach (var c in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
                if (c.EnglishName == language) return c.TwoLetterISOLanguageName;
            return "";
        }

        public static void SetLanguageAndCode(string LanguageName, string LanguageCode, bool RemoveRegionCode = true, bool Force = false)
        {
            if (RemoveRegionCode && LanguageCode != null && LanguageCode.Contains("-")) LanguageCode = LanguageCode.Substring(0, LanguageCode.IndexOf('-'));
            if (!Force && CurrentLanguage == LanguageName && currentCode == LanguageCode) return;
            CurrentLanguage = LanguageName;
            currentCode = LanguageCode;
            if (!string.IsNullOrEmpty(LanguageCode)) codes[LanguageName] = LanguageCode;
            foreach (var l in Localize.Active.ToArray()) l.OnLocalize(true);
        }
    }
}

namespace UnityStandIn
{
    // Test and start hook: the translations that an I2 language source would hold.
    public static class Translations
    {
        public static void Add(string term, string text, string language = null) => I2.Loc.LocalizationManager.Translations[(language ?? "") + "\n" + term] = text;
        public static void Clear() => I2.Loc.LocalizationManager.Translations.Clear();
    }
}
