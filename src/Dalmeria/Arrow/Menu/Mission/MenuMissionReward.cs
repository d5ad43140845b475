/*
 * Lists a mission's rewards for display only, using the same rules and row order as the result
 * window but without changing GameParameter. A kind gets a row only when its value is above zero,
 * with currency gated on MoneyType. The rows are parented directly to this object.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Mission {
	public class MenuMissionReward : MonoBehaviour {

		[SerializeField]
		private GameObject m_reward_element_prefab = null;


		public void Awake() {
		}


		/// <summary>
		/// 報酬表示
		/// </summary>
        /// <param name="master">クエストマスター</param>
		public void SetElements(ref GameConstParameter.MissionDataType master) {

			//--経験値
			if (master.TeamExp > 0) {
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetTeamExp(master.TeamExp);
			}

			//--スタミナ
			if (master.Stamina > 0) {
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetStamina(master.Stamina);
			}

			//--通貨
			if (master.MoneyType > 0) {
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetCurrency(master.MoneyNum, master.MoneyType);
			}

			//--アイテム
			if (master.ItemId > 0) {
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetItem(master.ItemNum, master.ItemId);
			}
		}


		/// <summary>
		/// 報酬用の要素のインスタンスを作成
		/// </summary>
        /// <returns>報酬要素のGameObjectを返す</returns>
		private GameObject generateElement() {
			var prefab = m_reward_element_prefab;
			var parent = gameObject;

			var ret_obj = Instantiate(prefab) as GameObject;

			var rect_transform = ret_obj.GetComponent<RectTransform>();
			// Passing false keeps the prefab's local layout under this parent. Existing rows are
			// never cleared, so repeated SetElements calls add more rows.
			rect_transform.SetParent(parent.transform, false);

			return ret_obj;
		}
	}
}
