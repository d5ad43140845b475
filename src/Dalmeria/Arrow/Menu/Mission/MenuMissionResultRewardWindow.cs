/*
 * Fills the reward window from one mission master record, with one row for each reward kind that
 * is present. While doing so it writes part of that reward into the player's state in
 * GameParameter. OnEnable starts the OK-button tutorial and OnOk starts the movie tutorial; both
 * read the same MenuMissionManager flag. Each SetElements call grants again, so it belongs to one
 * shown result.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Mission {
	/// <summary>
	/// Shows the rewards of a completed mission and reports OK through OnFinished, after the tutorial
	/// movie when the tutorial runs.
	/// </summary>
	public class MenuMissionResultRewardWindow : MonoBehaviour {

		public enum ResultType {
			OK,

			NUM,
		}

		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType> { }
		/// <summary>
		/// Replacing the event through the setter drops any listeners that were added to the
		/// earlier instance.
		/// </summary>
		private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		public OnFinishedEvent OnFinished {
			set { m_on_finished = value; }
			get { return m_on_finished; }
		}

		[SerializeField]
		private GameObject m_reward_element_prefab = null;
		[SerializeField]
		private GameObject m_reward_container = null;

		[SerializeField]
		private Text m_title_text = null;
		[SerializeField]
		private GameObject m_icon = null;

		[SerializeField]
		private GameObject m_ok_button = null;


		public void Awake() {
		}


		public void OnEnable() {
			startTutorialButton();
		}

		/// <summary>
		/// OKボタン
		/// </summary>
		public void OnOk() {
			CommonSE.PlayOK();

			startTutorialADV();
		}


		/// <summary>
		/// Rows are appended under the container in the order team experience, stamina, currency,
		/// item, and a kind whose value is zero or less gets no row. int.Parse throws
		/// FormatException when ResourceId is not a plain integer.
		/// </summary>
		public void SetElements(ref GameConstParameter.MissionDataType master) {
			m_title_text.text = LocalizeTable.GetText(master.Title);

			//--キャラアイコンの更新
			m_icon.GetComponent<Menu.Common.CharIcon>().IconId = int.Parse(master.ResourceId);

			//--経験値
			if (master.TeamExp > 0) {
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetTeamExp(master.TeamExp);

				// Only this branch and the item branch change GameParameter; the stamina and
				// currency rows are display only.
				GameParameter.GetInstance().UserInfo.TeamExpTotal += master.TeamExp;
			}

			//--体力
			if (master.Stamina > 0) {
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetStamina(master.Stamina);
			}

			//--通貨
			if (master.MoneyType > 0) {
				// This branch is gated on MoneyType, not on MoneyNum, so a type above zero shows a
				// row even when the amount is zero.
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetCurrency(master.MoneyNum, master.MoneyType);
			}

			//--アイテム
			if (master.ItemId > 0) {
				var element = generateElement();
				element.GetComponent<MenuMissionRewardElement>().SetItem(master.ItemNum, master.ItemId);

				GameParameter.GetInstance().AddItem(master.ItemId, master.ItemNum);
			}
		}


		/// <summary>
		/// 報酬用の要素のインスタンスを作成
		/// 報酬要素の親オブジェクト以下に作る
		/// </summary>
		private GameObject generateElement() {
			var element = Instantiate(m_reward_element_prefab) as GameObject;

			var rect_transform = element.GetComponent<RectTransform>();
			// Passing false keeps the prefab's local position, scale and anchors relative to the
			// container instead of its world placement.
			rect_transform.SetParent(m_reward_container.transform, false);

			return element;
		}


		/// <summary>
		/// OKボタンを触らせるチュートリアル
		/// </summary>
		private void startTutorialButton() {
			//--実行チェック
			if (MenuMissionManager.is_complete_result_trutorial) {
				//--チュートリアルの開始
				var arg = new Tutorial.TutorialManager.Arg();
				arg.SetDiableAllButton(true);
				arg.SetTargetButton(m_ok_button.GetComponent<Button>());
				Tutorial.TutorialManager.Instantiate(arg);
			}
		}


		/// <summary>
		/// ADVを再生するチュートリアル
		/// </summary>
		private void startTutorialADV() {
			//--実行チェック
			if (MenuMissionManager.is_complete_result_trutorial) {
				//--チュートリアルの開始
				var arg = new Tutorial.TutorialManager.Arg();
				arg.SetDemoId("99045", "S");
				// On the tutorial path OnFinished fires only after the tutorial movie ends.
				Tutorial.TutorialManager manager = Tutorial.TutorialManager.Instantiate(arg);

				manager.OnFinished.AddListener(() => {
					OnFinished.Invoke(ResultType.OK);
				});
			} else {
				// Without the tutorial, OnFinished fires at once from OnOk, right after the OK
				// sound.
				OnFinished.Invoke(ResultType.OK);
			}
		}
	}
}
