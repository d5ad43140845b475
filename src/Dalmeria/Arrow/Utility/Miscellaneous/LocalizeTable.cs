/*
 * Holds one language's string table for the scene, read from a JSON text asset whose "str_table"
 * object maps two-letter codes to ID-to-text objects. Awake registers the component as the static
 * instance, picks a code from the device language and builds the table. The static accessors read
 * through that instance, and return empty text or the JP default when there is none. Changing
 * UseCode alone does not reload any text; a later Reflesh or RefleshAssets call rebuilds the table
 * for the current code.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Residence;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class LocalizeTable : MonoBehaviour
	{
		// Settings
		private const string DEFAULT_CODE = "JP";
		/// <summary>
		/// Codes that Awake compares the device language against; a code that has no entry in the
		/// JSON still falls back to the JP entries in changeCode.
		/// </summary>
		private readonly string[] m_usable_codes = {"JP", "TW", "KR"};
		private string m_use_code;
		private string m_use_code_lower;

		// Data
		private Dictionary<string, string> m_str;
		private Dictionary<string, string> m_spr;

		/// <summary>
		/// Set by the most recent Awake; the static members test it with Unity's object checks, so
		/// a destroyed component counts as absent.
		/// </summary>
		private static LocalizeTable instance = null;

		public static string UseCode{
			get{
				return instance ? instance.m_use_code : DEFAULT_CODE;
			}
			// 言語の切り替え時にUseCodeを使用して言語変更を行う場合は
			// その前にこの関数でコードを書き換えてください。
			set{
				if(instance){
					instance.m_use_code = value;
					instance.m_use_code_lower = value.ToLowerInvariant();
				}
			}
		}

		public static string UseCodeLower{
			get{
				return instance ? instance.m_use_code_lower : DEFAULT_CODE.ToLowerInvariant();
			}
		}

		public static string GetText(string ID){
			if(instance == null){ return string.Empty; }
			return instance.getText(ID);
		}

		/// <summary>
		/// Format-style lookup: the stored text is passed to string.Format with args, so an entry
		/// "Lv.{0}" with argument 5 gives "Lv.5".
		/// </summary>
		public static string GetText(string ID, params object[] args){
			if(instance == null){ return string.Empty; }
			return instance.getText(ID, args);
		}

		/// <summary>
		/// Rebuilds the table from the asset bundle copy only; when no bundle asset is loaded, the
		/// current table stays untouched, unlike Reflesh.
		/// </summary>
		public static void RefleshAssets()
		{
			if(instance == null){ return; }

			TextAsset asset = null;
			if(AssetCacheManager.IsAssetBundle("Other/LocalizeTable"))
			{
				asset = AssetCacheManager.GetAssetBundleContent<TextAsset>("Other/LocalizeTable");
			}
			if(asset != null)
			{
				// アセットが読み込まれていたら再度言語変更を行う。
				instance.changeCode(instance.m_use_code, asset.text);
			}
		}

		/// <summary>
		/// Same as RefleshAssets, but falls back to the built-in Resources copy when no bundle
		/// asset is available, so the table is rebuilt in both cases.
		/// </summary>
		public static void Reflesh()
		{
			if(instance == null){ return; }

			TextAsset asset = null;
			if(AssetCacheManager.IsAssetBundle("Other/LocalizeTable")) {
				asset = AssetCacheManager.GetAssetBundleContent<TextAsset>("Other/LocalizeTable");
			}
			if(asset != null)
			{
				// アセットが読み込まれていたら再度言語変更を行う。
				instance.changeCode(instance.m_use_code, asset.text);
			}
			else {
				TextAsset assetNative = Resources.Load("Other/LocalizeTable") as TextAsset;
				string jsonstr = assetNative.text;
				instance.changeCode(instance.m_use_code, jsonstr);
			}
		}

		private void Awake()
		{
			instance = this;
			TextAsset asset = Resources.Load("Other/LocalizeTable") as TextAsset;
			string jsonstr = asset.text;

			// デフォルトの国コードを暫定端末情報から決定させる
			m_use_code = LocalizeInfo.GetLanguage().ToString();
			m_use_code_lower = m_use_code.ToLowerInvariant();

			string tmplang = LocalizeInfo.GetLanguage().ToString();
			for(int i=0;i<m_usable_codes.Length;++i) {
				if(m_usable_codes[i].CompareTo(tmplang) == 0) {
					m_use_code = tmplang;
					m_use_code_lower = m_use_code.ToLowerInvariant();
					break;
				}
			}

			changeCode(m_use_code, jsonstr);
		}

		/// <summary>
		/// Replaces m_str with the entries of str_table[country_code], or of str_table["JP"] when
		/// that code has no table; a code that is not exactly two characters long returns before
		/// m_str is touched, keeping the old table.
		/// </summary>
		private void changeCode(string country_code, string jsonstr)
		{
			if(country_code.Length != 2){ return; }

			// jsonの解釈で生文字でエスケープを受け取れなかったので…。
			jsonstr = jsonstr.Replace("\\n", "\n");

			JSONObject root = JSONObject.Parse(jsonstr);
			m_str = new Dictionary<string, string>();


			JSONObject temptable = root.GetObject("str_table").GetObject(country_code);
			if(temptable == null) {
				temptable = root.GetObject("str_table").GetObject(DEFAULT_CODE);
			}
			foreach(var temp in temptable)
			{
				m_str.Add(temp.Key, temp.Value.Str);
			}

		}

		private string getText(string ID)
		{
			if(ID == null){ return string.Empty; }
			// A null ID, or one that is missing from the table, gives an empty string rather than
			// an exception.
			if(!m_str.ContainsKey(ID)){ return string.Empty; }
			return m_str[ID];
		}

		private string getText(string ID, params object[] args)
		{
			if(ID == null){ return string.Empty; }
			if(!m_str.ContainsKey(ID)){ return string.Empty; }
			return string.Format(m_str[ID], args);
		}
	}
}
