// Stand-in for I2 Localization's LocalizationManager and ScriptLocalization (library not available here): no translation data ships, so every term translates to itself.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // The languages the (absent) language source would list; the host may replace them.
        public static List<string> Languages = new List<string> { "English", "French" };

        static string s_current = "English";

        // Setting a listed language relocalizes every active Localize; an unlisted one is ignored, as I2 does.
        public static string CurrentLanguage
        {
            get { return s_current; }
            set
            {
                if (string.IsNullOrEmpty(value) || !Languages.Contains(value) || value == s_current) return;
                s_current = value;
                foreach (Localize l in Localize.s_active.ToArray())
                    if (l != null && l.isActiveAndEnabled) l.OnLocalize();
            }
        }

        public static string GetTermTranslation(string term) { return term; }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) { return LocalizationManager.GetTermTranslation(term); }
    }
}
