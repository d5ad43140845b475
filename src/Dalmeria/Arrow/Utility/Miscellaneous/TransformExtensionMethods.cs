using UnityEngine;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	/// <summary>
	/// Transform の拡張メソッド
	/// </summary>
	public static class TransformExtensionMethods
	{
		/// <summary>UI の Transform を RectTransform として返す (RectTransform でなければ null)</summary>
		public static RectTransform GetRectTransform(this Transform transform)
		{
			return transform as RectTransform;
		}
	}
}
