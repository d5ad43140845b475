/*
 * Runs the stage map of a raid area screen: stage buttons, chaser timers and the chaser dialog.
 * setUp stores the raid/stage reply and draws the buttons, and the draw also records the time the
 * reply was taken as the base for the chaser countdowns. UpdateTime measures elapsed seconds from
 * that base to tell whether any chaser timer is still running. The beat-chaser button opens the
 * chaser dialog, and its finish raises UPDATE so the owner can refetch the stages. The return
 * button raises RETURN.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Guild;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	/// <summary>
	/// レイドエリア画面のステージマップ: ステージの攻略状態と追跡者 (chasers) の残り時間、追跡者の撃退
	/// </summary>
	public class MenuGuildRaidStages : MonoBehaviour
	{
		/// <summary>結果</summary>
		public enum ResultType
		{
			/// <summary>エリアを閉じる</summary>
			RETURN,
			/// <summary>ステージ状況を取り直す</summary>
			UPDATE,
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType> { }

		/// <summary>引数</summary>
		public class Arg
		{
			public Arg(MenuGuild manClass, int raidArea, ApiArrowRaidStageReceive.JSONData data)
			{
				this.ManagerClass = manClass;
				this.RaidAreaNo = raidArea;
				this.StageData = data;
			}
			public MenuGuild ManagerClass { get; private set; }
			public int RaidAreaNo { get; private set; }
			public ApiArrowRaidStageReceive.JSONData StageData { get; private set; }
		}

		/// <summary>ステージのボタン (orderNo 順)</summary>
		[SerializeField]
		private Button[] m_stage_buttons = null;
		/// <summary>追跡者ダイアログのPrefab</summary>
		[SerializeField]
		private GameObject m_chaser_prefab = null;
		[SerializeField]
		private RectTransform m_dialog_parent = null;

		private Arg m_arg = null;
		private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		/// <summary>データを受け取った時刻 (追跡者の残り時間の起点)</summary>
		private long m_received_time = 0;

		public OnFinishedEvent OnFinished { get { return m_on_finished; } }

		/// <summary>ステージ状況 (raid/stage の返信)</summary>
		public ApiArrowRaidStageReceive.JSONData RaidStageReceive { get; set; }

		/// <summary>追跡者ダイアログを出したか</summary>
		public bool IsGeneratedChaser { get; private set; }

		public void setUp(Arg arg)
		{
			m_arg = arg;
			this.RaidStageReceive = arg.StageData;
			this.UpdateStagesImage();
		}

		/// <summary>ステージの表示を更新 (攻略済みは押せない)</summary>
		public void UpdateStagesImage()
		{
			m_received_time = TimeHelper.GetNowUnixTime();
			for (int i = 0; i < m_stage_buttons.Length; i++)
			{
				// Buttons beyond the stage count are hidden, and all are hidden when there is no
				// reply.
				bool exists = (this.RaidStageReceive != null && i < this.RaidStageReceive.stages.Count);
				m_stage_buttons[i].gameObject.SetActive(exists);
				if (exists)
				{
					// A stage whose clear is 1 can no longer be pressed.
					m_stage_buttons[i].interactable = (this.RaidStageReceive.stages[i].clear != 1);
				}
			}
		}

		/// <summary>追跡者がまだ残っているか (残り時間 nextSec が過ぎていない追跡者がいる)</summary>
		public bool UpdateTime()
		{
			if (this.RaidStageReceive == null || this.RaidStageReceive.chasers == null)
			{
				return false;
			}
			long elapsed = TimeHelper.GetNowUnixTime() - m_received_time;
			foreach (ApiArrowRaidStageReceive.JSONDataChasers chaser in this.RaidStageReceive.chasers)
			{
				// Each nextSec counts from the time of the last draw: with nextSec 120 and 30
				// seconds elapsed, 90 remain and the method returns true.
				if (chaser.nextSec - elapsed > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>追跡者を撃退するボタン</summary>
		public void OnBeatChaserButton()
		{
			if (this.RaidStageReceive == null || this.RaidStageReceive.chasers.Count == 0)
			{
				return;
			}
			MenuGuild.PlayButtonSE_OK();
			// Marks that the dialog was opened.
			this.IsGeneratedChaser = true;
			MenuGuildRaidChaserCtrl ctrl = MenuGuildRaidChaserCtrl.Instantiate(
				new MenuGuildRaidChaserCtrl.Arg(m_dialog_parent, m_chaser_prefab, m_arg.ManagerClass, m_arg.RaidAreaNo, this.RaidStageReceive),
				LocalizeTable.GetText("GUILD_RAID_CHASER_NAME_" + this.RaidStageReceive.chasers[0].kind.ToString("D2")));
			ctrl.OnFinished.AddListener((MenuGuildRaidChaserCtrl.ResultType result) => m_on_finished.Invoke(ResultType.UPDATE));
		}

		/// <summary>戻るボタン</summary>
		public void OnReturnButtonClicked()
		{
			m_on_finished.Invoke(ResultType.RETURN);
		}
	}
}
