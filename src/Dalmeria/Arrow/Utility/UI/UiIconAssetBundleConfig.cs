using UnityEngine;

namespace Dalmeria.Arrow.Utility.UI
{
	/// <summary>
	/// UIアイコンのアセットバンドル設定ファイル
	/// LocalizeImage がインスペクタで参照を持つだけで、中身はまだどこからも読まれない
	/// </summary>
	public class UiIconAssetBundleConfig : ScriptableObject
	{
	}
}
