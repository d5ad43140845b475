/*
 * Runs the dig defense screen. Instansiate loads the prefab, binds the shared MenuDigBaseManger
 * and the cave/status reply, and puts the screen under Middle. It then shows the defense count
 * against the slots and starts endDefense. endDefense ends the first dig whose countdown has
 * reached 0 and shows its reward. Closing the reward window closes this screen. OnFinished fires
 * from OnDestroy with m_result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Dig
{
	/// <summary>
	/// 発掘の防衛画面: 防衛ミッション (MenuDigMissionPanel) を選んで出し、防衛中の発掘の状態を出す.
	/// </summary>
	public class MenuDigExp : MonoBehaviour
	{
		public const string prefab_path = "Menu/Dig/Prefabs/DigExplorer";

		public enum ResultType
		{
			OK,
			CLOSE,
			CANCEL,
		}

		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType>
		{
		}

		/// <summary>防衛中の数 / 枠</summary>
		[SerializeField] private Text m_deffence_state_text;
		/// <summary>ギルドメンバーを招待する</summary>
		[SerializeField] private GameObject m_invite_button;

		private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		/// <summary>
		/// Stays CANCEL unless OnClose runs, so destroying the screen any other way reports CANCEL.
		/// </summary>
		private ResultType m_result = ResultType.CANCEL;

		public MenuDigBaseManger BaseManger { get; private set; }
		public ApiArrowCaveStatusReceive.JSONData CaveStatus { get; set; }
		public OnFinishedEvent OnFinished { get { return m_on_finished; } }
		public ResultType Result { get { return m_result; } }

		public static MenuDigExp Instansiate(MenuDigBaseManger manager, ApiArrowCaveStatusReceive.JSONData cave_status)
		{
			GameObject go = Instantiate(Resources.Load(prefab_path)) as GameObject;
			MenuDigExp script = go.GetComponent<MenuDigExp>();
			script.BaseManger = manager;
			script.CaveStatus = cave_status;
			GameObject main = ResidentUI2D.GetMainGameObject();
			if (main != null)
			{
				// If no main UI object exists, the screen stays at the scene root.
				script.GetComponent<RectTransform>().SetParent(main.transform.FindChild("Middle"), false);
			}
			script.SetDigDeffenceState();
			// The coroutine runs on this screen, so Unity stops it if the screen is destroyed
			// before the reply arrives.
			script.StartCoroutine(script.endDefense());
			return script;
		}

		/// <summary>
		/// 防衛中の発掘の数と枠を出す.
		/// </summary>
		public void SetDigDeffenceState()
		{
			int num = BaseManger.DigInfomations.Count;
			// For example, a defenseState with 2 entries and defensePossible of 1 gives a max of
			// 3. Without a status reply, the stored MaxSpace is used; the result is written back
			// so later calls without a status keep it.
			int max = (CaveStatus != null && CaveStatus.defenseState != null) ? CaveStatus.defenseState.Count + CaveStatus.defensePossible : BaseManger.MaxSpace;
			BaseManger.MaxSpace = max;
			m_deffence_state_text.text = num.ToString() + "/" + max.ToString();
			// The invite button shows only when at least one dig is under defense and GuildID is
			// not 0.
			m_invite_button.SetActive(0 < num && 0 != BaseManger.GuildID);
		}

		/// <summary>
		/// 発掘の終わった防衛を cave/defenseEnd で終え、報酬を種類ごとに出す. 報酬を閉じると画面を閉じ、発掘トップが
		/// cave/status を取り直す.
		/// </summary>
		private IEnumerator endDefense()
		{
			// Find returns only the first finished dig, so each opening of the screen ends at most
			// one defense.
			MenuDigBaseManger.DigInfo info = BaseManger.DigInfomations.Find(x => x.CountDownSec == 0);
			if (info == null)
			{
				yield break;
			}
			yield return BaseManger.RequestCaveDefenseEnd(info.DigPos, (bool success, ApiArrowCaveDefenseEndReceive.JSONData received) =>
			{
				if (success)
				{
					int etype = (int)info.DigType;
					// Type 0 (coin) takes moneyNum and any other type takes expItemNum. For
					// example, an exp dig with expItemNum 5 gives reward_num 5.
					int reward_num = etype == 0 ? received.complete.moneyNum : received.complete.expItemNum;
					MenuDigMissionResult wnd = MenuDigMissionResult.Instantiate(transform.parent, reward_num, received.complete.gemNum, etype, true);
					wnd.OnFinished.AddListener((MenuDigMissionResult.ResultType x) =>
					{
						// Only exp rewards are added to the local item count here.
						if (etype == 1)
						{
							// 経験値の場合は書庫へ
							GameParameter.GetInstance().AddItem(20220002, reward_num);
						}
						// Sets the result to CLOSE and destroys this screen.
						OnClose();
					});
				}
			});
		}

		/// <summary>
		/// 防衛中の発掘にギルドメンバーを招待する.
		/// </summary>
		public void OnInvite()
		{
			CommonSE.PlayOK();
			MenuDigMemberSelect.Instantiate(BaseManger);
		}

		public void OnClose()
		{
			CommonSE.PlayCancel();
			m_result = ResultType.CLOSE;
			Destroy(gameObject);
		}

		private void OnDestroy()
		{
			// Runs on any destruction, including scene unload, so listeners always get exactly one
			// result.
			m_on_finished.Invoke(m_result);
		}
	}
}
