// Stand-in for I2 Localization's Localize component (library not available here): no translation data, so a term shows as itself on the Text beside it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;

        internal static readonly List<Localize> s_active = new List<Localize>();

        // Sets the terms and writes the translation (the term itself) to the Text at once.
        public void SetTerm(string primary, string secondary)
        {
            if (!string.IsNullOrEmpty(primary)) mTerm = primary;
            OnLocalize();
        }

        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm)) return;
            Text text = GetComponent<Text>();
            if (text != null) text.text = LocalizationManager.GetTermTranslation(mTerm);
        }

        void OnEnable()
        {
            s_active.RemoveAll(l => l == null);
            if (!s_active.Contains(this)) s_active.Add(this);
            OnLocalize();
        }

        void OnDisable() { s_active.Remove(this); }

        void OnDestroy() { s_active.Remove(this); }
    }
}
