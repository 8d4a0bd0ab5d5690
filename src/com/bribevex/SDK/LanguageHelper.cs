/*
 * Fills each Text in Labels with the localized string for the id at the same index in Ids. It does
 * this on enable, and only when the language has changed since the last fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class LanguageHelper : MonoBehaviour
    {
        public List<Text> Labels = new List<Text>();
        public List<int> Ids = new List<int>();
        /// <summary>
        /// Starts at the invalid enum value, so the first enable fills the labels unless
        /// LanguageManager reports that same value.
        /// </summary>
        private LanguageType _languageType = TypeUtils.GetEnumInvalid<LanguageType>();

        private void OnEnable()
        {
            Init();
        }

        private void Init()
        {
            if (_languageType == LanguageManager.LanguageType)
            {
                return;
            }

            _languageType = LanguageManager.LanguageType;

            for (int i = 0; i < Labels.Count; i++)
            {
                // Ids must have at least as many entries as Labels. Ids without content are
                // skipped before the null-label check.
                int id = Ids[i];
                if (!LanguageManager.IsContainsContent(id))
                {
                    continue;
                }

                if (null == Labels[i])
                {
                    LogManager.LogError(new[]
                        {transform.name, "  LanguageHelper exist null object please 手动 重置"});
                    continue;
                }

                LanguageManager.SetText(Labels[i], id);
            }
        }
    }
}
