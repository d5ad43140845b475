using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud
{
	/// <summary>
	/// The buff/debuff icons over a character; the IDs index the buff and message sprite tables.
	/// </summary>
	public class BattleHudBuffIcons : MonoBehaviour
	{
		// バフ・デバフ（NONEは表示なし）
		public enum BuffID
		{
			NONE = -1,
		}

		// メッセージ（NONEは表示なし）
		public enum MessageID
		{
			NONE = -1,
		}
	}
}
