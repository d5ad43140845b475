/*
 * Holds one string and writes it into the Text on the same GameObject at Start. It writes the
 * string verbatim or, when the localize flag is set, uses it as a LocalizeTable key through
 * textLocalize.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Linq;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Utility.UI
{
    /// <summary>
    /// Textコンポーネントにテキストを設定する（Platform別）
    /// </summary>
    [RequireComponent(typeof(Text))]
	[AddComponentMenu("UI/ProjectOrderMade/Text (Platform)", 202)]
    public class PlatformText : MonoBehaviour
    {
        // 使用テキスト
        [SerializeField]
        private string m_text_android;
        // ローカライズ
        [SerializeField]
        private bool m_localize = default(bool);

        public string text
        {
            get{ return this.GetComponent<Text>().text; }
        }

        public void Start()
        {
            applyText();
        }

        /// <summary>
        /// Seeds each added PlatformText with the Text's current content. The localize flag stays
        /// false, so Start writes the same text back unchanged.
        /// </summary>
        public static void AddComponentsInChildren(GameObject go)
        {
            if(go)
            {
                foreach(var const_target in go.GetComponentsInChildren<Text>())
                {
                    var target = const_target; // m_target is interrupted for lambda

                    // PlatformTextへの置き換え
                    target.gameObject.AddComponent<PlatformText>().m_text = target.text;
                }
            }
        }

        /// <summary>使用するテキスト</summary>
        public string m_text
        {
            get{ return m_text_android; }
            set{ m_text_android = value; }
        }

		private void applyText()
		{
			var target = GetComponent<Text>();
            if(m_localize)
            {
                // The stored string serves as the lookup key, and the result is assigned even if
                // it is empty.
                target.textLocalize(m_text);
            }
            else
            {
			    target.text = m_text;
            }
		}
    }
}
