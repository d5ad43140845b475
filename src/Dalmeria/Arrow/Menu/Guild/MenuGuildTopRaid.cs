/*
 * Builds the guild raid area board from the raid/area reply and routes each area panel's buttons
 * to actions on that area. reload asks the manager for the area list, then replaces every panel.
 * Opening or resetting an area and returning from the area screen all call reload again, so the
 * board is rebuilt from fresh server data each time. Entering an area writes the chosen area into
 * GameParameter's QuestInfo.RaidAreaSelect, where the area screens read it later. A button also
 * opens the mercenary screen in raid mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.GuildRaid;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルドレイドのエリアボード。raid/area の返信からエリアごとのパネルを並べ、
	/// 開放・リセット (役職 2 以上、パネルがボタンを出す) と挑戦 (MenuGuildRaidQuest) をつなぐ。
	/// </summary>
	public class MenuGuildTopRaid : MonoBehaviour
	{
		/// <summary>引数</summary>
		[Serializable]
		public class Arg
		{
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
				this.OnFinished = new OnFinishedEvent();
			}
			public RectTransform Parent { get; private set; }
			public GameObject PrefabGo { get; private set; }
			public MenuGuild ManagerClass { get; private set; }
			public OnFinishedEvent OnFinished { get; set; }
		}

		/// <summary>終了通知</summary>
		[Serializable]
		public class OnFinishedEvent : UnityEvent { }

		/// <summary>エリアパネルの親</summary>
		[SerializeField]
		private RectTransform m_area_parent = null;
		/// <summary>エリア画面 (MenuGuildRaidQuest) のPrefabのパス</summary>
		private const string QUEST_PREFAB_PATH = "Menu/GuildRaid/Prefabs/MenuGuildRaidQuest";
		/// <summary>傭兵貸し出し画面のPrefabのパス</summary>
		private const string MERCENARY_PREFAB_PATH = "Menu/Guild/Prefabs/MenuGuildTopMercenary";

		private Arg m_arg = null;
		/// <summary>
		/// Holds the panels from the last reload so the next reload can destroy them before making
		/// new ones.
		/// </summary>
		private List<MenuGuildRaidAreaPanel> m_panels = new List<MenuGuildRaidAreaPanel>();

		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } }

		/// <summary>画面を開く</summary>
		public static MenuGuildTopRaid Instantiate(Arg arg)
		{
			MenuGuildTopRaid com = UnityEngine.Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopRaid>();
			com.m_arg = arg;
			if (arg.Parent != null)
			{
				com.transform.SetParent(arg.Parent, false);
			}
			com.reload();
			return com;
		}

		public void OnDestroy()
		{
			if (m_arg != null)
			{
				// Skips the finish event if the copy is destroyed before Instantiate assigned
				// m_arg.
				this.OnFinished.Invoke();
			}
		}

		/// <summary>戻るボタン</summary>
		public void OnCloseButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			Destroy(this.gameObject);
		}

		/// <summary>レイド用の傭兵貸し出しボタン</summary>
		public void OnMercenaryButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK();
			// Passing true opens the lending screen in raid mode, so its fetch, lend and release
			// calls use the raid requests.
			MenuGuildTopMercenary.Instantiate(new MenuGuildTopMercenary.Arg(m_arg.ManagerClass.PageParent, Resources.Load(MERCENARY_PREFAB_PATH) as GameObject, m_arg.ManagerClass, true));
		}

		/// <summary>エリア状況を取り直してパネルを作り直す</summary>
		private void reload()
		{
			m_arg.ManagerClass.StartGetRaidArea((bool result, ApiArrowRaidAreaReceive.JSONData data) =>
			{
				// A failed fetch leaves the old panels in place; a destroyed board ignores late
				// replies.
				if (!result || this == null)
				{
					return;
				}
				foreach (MenuGuildRaidAreaPanel old in m_panels)
				{
					Destroy(old.gameObject);
				}
				m_panels.Clear();
				foreach (ApiArrowRaidAreaReceive.JSONDataAreas area in data.areas)
				{
					// The flags are passed as booleans: open and chaser are true only when the
					// server value is 1.
					MenuGuildRaidAreaPanel panel = MenuGuildRaidAreaPanel.Instantiate(m_area_parent, area.open == 1, area.chaser == 1, data.role, area);
					// A copy per iteration so each button's closure keeps its own area.
					ApiArrowRaidAreaReceive.JSONDataAreas target = area;
					panel.OpenButton.GetComponent<Button>().onClick.AddListener(() => openArea(target));
					panel.ResetButton.GetComponent<Button>().onClick.AddListener(() => resetArea(target));
					panel.ChallengeButton.GetComponent<Button>().onClick.AddListener(() => enterArea(target));
					m_panels.Add(panel);
				}
			});
		}

		private void openArea(ApiArrowRaidAreaReceive.JSONDataAreas area)
		{
			MenuGuild.PlayButtonSE_OK();
			// The board is rebuilt whether or not the request succeeded.
			m_arg.ManagerClass.StartGetRaidOpenArea(area.id, (bool result, ApiArrowRaidOpenReceive.JSONData data) => reload());
		}

		private void resetArea(ApiArrowRaidAreaReceive.JSONDataAreas area)
		{
			MenuGuild.PlayButtonSE_OK();
			m_arg.ManagerClass.StartGetRaidResetArea(area.id, (bool result, ApiArrowRaidResetReceive.JSONData data) => reload());
		}

		private void enterArea(ApiArrowRaidAreaReceive.JSONDataAreas area)
		{
			if (!m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MenuGuild.PlayButtonSE_OK_Final();
			// The area screen and the stage info board's chance purchase read this shared
			// selection, so it must be set before the area screen is created.
			GameParameter.GetInstance().QuestInfo.RaidAreaSelect = area;
			MenuGuildRaidQuest quest = MenuGuildRaidQuest.Instantiate(new MenuGuildRaidQuest.Arg(m_arg.ManagerClass.PageParent, Resources.Load(QUEST_PREFAB_PATH) as GameObject, m_arg.ManagerClass, area.id, area.resetNum));
			// Any result from the area screen refreshes the board.
			quest.OnFinished.AddListener((MenuGuildRaidQuest.ResultType result) => reload());
		}
	}
}
