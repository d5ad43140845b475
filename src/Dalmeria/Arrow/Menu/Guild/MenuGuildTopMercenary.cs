/*
 * Shows the player's own units lent out as guild mercenaries, either for normal lending or for
 * raids, and lets them fill or empty lending slots. Instantiate stores the Arg and calls reload,
 * which asks the MenuGuild manager to fetch the lent-unit list into ShareInfo. Every server
 * callback or child screen then ends in updateView, which redraws the slots from ShareInfo.
 * Clicking a slot either recalls the unit in it or opens the unit picker, whose chosen unit is
 * passed to send. Destroying the screen fires OnFinished.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルドの傭兵貸し出し画面。派遣中の自分のユニットを枠に並べ、空き枠から派遣 (MySelect)、
	/// 派遣中の枠から呼び戻し (通常は MenuGuildTopMercenaryReturn、レイドはその場で解除) をする。
	/// </summary>
	public class MenuGuildTopMercenary : MonoBehaviour
	{
		/// <summary>引数</summary>
		[Serializable]
		public class Arg
		{
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass, bool raidFlag)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
				this.RaidFlag = raidFlag;
				// Each Arg builds its own event, so listeners added for one screen are not shared
				// with another.
				this.OnFinished = new OnFinishedEvent();
			}
			public RectTransform Parent { get; private set; }
			public GameObject PrefabGo { get; private set; }
			public MenuGuild ManagerClass { get; private set; }
			/// <summary>レイド用の貸し出しか</summary>
			public bool RaidFlag { get; private set; }
			public OnFinishedEvent OnFinished { get; set; }
		}

		/// <summary>終了通知</summary>
		[Serializable]
		public class OnFinishedEvent : UnityEvent { }

		/// <summary>派遣枠</summary>
		[SerializeField]
		private MenuGuildMercenaryButton[] m_slot_buttons = null;
		/// <summary>派遣数 (n/max)</summary>
		[SerializeField]
		private Text m_count_text = null;
		/// <summary>ユニット選択画面のPrefab</summary>
		[SerializeField]
		private GameObject m_select_prefab = null;
		/// <summary>呼び戻し画面のPrefab</summary>
		[SerializeField]
		private GameObject m_return_prefab = null;
		/// <summary>ルール画面のPrefab</summary>
		[SerializeField]
		private GameObject m_rule_prefab = null;

		/// <summary>
		/// Instantiate sets this right after creating the copy; every handler reads the manager,
		/// the raid flag and the finish event through it.
		/// </summary>
		private Arg m_arg = null;

		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } }

		private MenuGuild.InMenuShareInfo ShareInfo { get { return m_arg.ManagerClass.ShareInfo; } }

		/// <summary>画面を開く</summary>
		public static MenuGuildTopMercenary Instantiate(Arg arg)
		{
			MenuGuildTopMercenary com = UnityEngine.Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopMercenary>();
			// This must happen before reload, which reads RaidFlag and ManagerClass.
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
			// Skips the finish event when the copy is destroyed before Instantiate assigned m_arg.
			if (m_arg != null)
			{
				this.OnFinished.Invoke();
			}
		}

		/// <summary>枠のボタン (派遣中なら呼び戻し、空きなら派遣)</summary>
		public void OnSlotButtonClicked(int index)
		{
			// When SetButtonDelay returns false, the click is dropped with no sound.
			if (!m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MercenaryInfo[] mercs = ShareInfo.MyMercenaryList;
			// Slots before the lent count are occupied and after it are free up to MercenaryMax:
			// with 2 lent and a max of 3, index 0 or 1 recalls, 2 opens the picker, and 3 or more
			// plays the error sound.
			if (mercs != null && index < mercs.Length)
			{
				MenuGuild.PlayButtonSE_OK();
				recall(mercs[index]);
			}
			else if (index < ShareInfo.MercenaryMax)
			{
				MenuGuild.PlayButtonSE_OK();
				MenuGuildTopMercenaryMySelect.Instantiate(new MenuGuildTopMercenaryMySelect.Arg(m_arg.ManagerClass.PageParent, m_select_prefab, m_arg.ManagerClass, m_arg.RaidFlag)
					.AddOnFinished(this.send));
			}
			else
			{
				MenuGuild.PlayButtonSE_Error();
			}
		}

		/// <summary>ルールボタン</summary>
		public void OnRuleButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK();
			MenuGuildTopMercenaryRule.Instantiate(new MenuGuildTopMercenaryRule.Arg(m_arg.ManagerClass.DialogParent, m_rule_prefab, m_arg.ManagerClass, m_arg.RaidFlag));
		}

		/// <summary>戻るボタン</summary>
		public void OnCloseButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			Destroy(this.gameObject);
		}

		/// <summary>派遣一覧を取り直して表示</summary>
		private void reload()
		{
			if (m_arg.RaidFlag)
			{
				// Both fetches fill ShareInfo.MyMercenaryList, and updateView only reads that
				// list, so the callback ignores the result flag.
				m_arg.ManagerClass.StartRadeGetMyMercenaryList((bool result) => updateView());
			}
			else
			{
				m_arg.ManagerClass.StartGetMyMercenaryList((bool result) => updateView());
			}
		}

		/// <summary>選んだユニットを派遣</summary>
		private void send(MercenaryInfo merc)
		{
			// A null choice from the picker sends nothing.
			if (merc == null)
			{
				return;
			}
			if (m_arg.RaidFlag)
			{
				m_arg.ManagerClass.StartGetRaidEmployEntry(merc.UnitId, (bool result) => updateView());
			}
			else
			{
				m_arg.ManagerClass.StartSendMercenary(merc.UnitId, (bool result) => updateView());
			}
		}

		/// <summary>派遣中のユニットを呼び戻す</summary>
		private void recall(MercenaryInfo merc)
		{
			if (m_arg.RaidFlag)
			{
				// For raids the unit is released at once with no confirmation screen.
				m_arg.ManagerClass.StartGetRaidEmployRelease(merc.UnitId, (bool result) => updateView());
			}
			else
			{
				MenuGuildTopMercenaryReturn.Instantiate(new MenuGuildTopMercenaryReturn.Arg(m_arg.ManagerClass.DialogParent, m_return_prefab, m_arg.ManagerClass, merc)
					.AddOnFinished(this.updateView));
			}
		}

		private void updateView()
		{
			// Replies arrive later; if the screen was destroyed meanwhile, Unity's overloaded null
			// check is true and the redraw is skipped.
			if (this == null)
			{
				return;
			}
			MercenaryInfo[] mercs = ShareInfo.MyMercenaryList;
			int num = (mercs != null) ? mercs.Length : 0;
			// For example "2/3": a null list counts as 0 lent.
			m_count_text.text = num + "/" + ShareInfo.MercenaryMax;
			for (int i = 0; i < m_slot_buttons.Length; i++)
			{
				MenuGuildMercenaryButton slot = m_slot_buttons[i];
				bool dispatched = (i < num);
				// A slot shows when it holds a unit or falls within MercenaryMax; slots past both
				// stay hidden.
				slot.gameObject.SetActive(dispatched || i < ShareInfo.MercenaryMax);
				slot.Icon.gameObject.SetActive(dispatched);
				if (dispatched)
				{
					slot.Icon.IconId = GameParameter.GetUnitIconID(mercs[i].UnitId, mercs[i].UnitEvoLevel, mercs[i].UnitPromoteLevel);
					slot.Icon.Lv = mercs[i].UnitLevel;
				}
				slot.ButtonText = LocalizeTable.GetText(dispatched ? "GUILD_LOAN_RETURN_BUTTON" : "GUILD_LOAN_LEND_BUTTON");
			}
		}
	}
}
