/*
 * Displays a language as a flag and a localized caption, rebuilding the view from the language
 * code on Start and on each LanguageId assignment.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Common
{
    public class LanguageIcon : FlagIconBase
    {
        /// <summary>
        /// Keys are the language codes; "zh-tw" maps to an empty flag key, which shows no flag.
        /// </summary>
        public static readonly Dictionary<string, string> IconDic = new Dictionary<string, string>()
        {
            {"en", "USA"},
            {"zh-cn", "CHN"},
            {"zh-tw", string.Empty},
            {"ja", "JPN"},
        };

        [SerializeField]
        private string m_language_id = "ja";
        public string LanguageId
        {
            get { return m_language_id; }
            set
            {
                m_language_id = value;
                // Refreshing here keeps the shown flag and caption in step with changes made after
                // Start.
                updateView();
            }
        }

        void Start()
        {
            updateView();
        }

        void updateView()
        {
            // The code must be a key in IconDic, or the indexer throws; for example, "ja" gives
            // flag key "JPN" and caption key "LANGUAGE_NAME_ja".
            var flagKey = IconDic[LanguageId];
            IconID = flagKey;
            Caption = LocalizeTable.GetText("LANGUAGE_NAME_" + LanguageId);
        }
    }
}
