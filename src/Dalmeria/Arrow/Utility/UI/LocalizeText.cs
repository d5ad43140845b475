/*
 * Treats the content of a UI Text as a LocalizeTable key and replaces it with the localized
 * string. This happens once at Start, using the text already in the component, and again whenever
 * the text property or the textLocalize extension is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Linq;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Utility.UI
{
    /// <summary>
    /// TextコンポーネントにテキストIDを設定し、
    /// テキストに指定IDのテキストを設定する
    /// </summary>
    [RequireComponent(typeof(Text))]
	[AddComponentMenu("UI/ProjectOrderMade/Text (Localize)", 2)]
    public class LocalizeText : MonoBehaviour
    {
        public string text
        {
            get{ return this.GetComponent<Text>().text; }
            set{ this.GetComponent<Text>().textLocalize(value); }
        }

        public void Start()
        {
            Text target = this.GetComponent<Text>();
            if(!string.IsNullOrEmpty(target.text))
            {
                // Start keeps the original text when the lookup yields null or empty, so unknown
                // keys stay visible as written.
                var localized_text = LocalizeTable.GetText(target.text);
                if(!string.IsNullOrEmpty(localized_text))
                {
                    target.text = localized_text;
                }
            }
        }

        public static void AddComponentsInChildren(GameObject go)
        {
            if(go)
            {
                foreach(var const_target in go.GetComponentsInChildren<Text>())
                {
                    var target = const_target; // m_target is interrupted for lambda

                    // LocalizeTextへの置き換え
                    target.gameObject.AddComponent<LocalizeText>();
                }
            }
        }
    }

    public static class LocalizeTextExtensionMethods
    {
        public static void textLocalize(this Text text, string text_id)
        {
            // Unlike Start, this assigns the lookup result as it is, even when that result is
            // empty.
            text.text = LocalizeTable.GetText(text_id);
        }
    }
}
