/*
 * Shows the guild coins earned and a win or lose mark after a raid battle. Instantiate loads the
 * prefab from Resources, fills it in and parents it, and the close button raises OnFinished with
 * RETURN.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Guild;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	/// <summary>
	/// レイドバトルから戻った時の結果ダイアログ (獲得したギルドコイン、勝敗)
	/// </summary>
	public class MenuGuildRaidResutDialog : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/GuildRaid/Prefabs/MenuGuildRaidResutDialog";

		/// <summary>結果</summary>
		public enum ResultType
		{
			RETURN,
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType> { }

		[SerializeField]
		private Text m_money_text = null;
		[SerializeField]
		private GameObject m_win_go = null;
		[SerializeField]
		private GameObject m_lose_go = null;

		private OnFinishedEvent m_on_finished = new OnFinishedEvent();

		public OnFinishedEvent OnFinished { get { return m_on_finished; } }

		/// <summary>ダイアログを開く</summary>
		public static MenuGuildRaidResutDialog Instantiate(Transform parent, int money, bool is_win)
		{
			GameObject obj = GameObject.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
			MenuGuildRaidResutDialog com = obj.GetComponent<MenuGuildRaidResutDialog>();
			com.transform.SetParent(parent, false);
			com.m_money_text.text = LocalizeTable.GetText("GUILD_RAID_RESULT_MONEY", money);
			// Exactly one of the win and lose objects is active.
			com.m_win_go.SetActive(is_win);
			com.m_lose_go.SetActive(!is_win);
			return com;
		}

		/// <summary>閉じるボタン</summary>
		public void OnCloseButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK();
			Destroy(this.gameObject);
			// Destroy takes effect at the end of the frame, so this invoke still runs and the
			// handlers see the dialog as it was.
			m_on_finished.Invoke(ResultType.RETURN);
		}
	}
}
