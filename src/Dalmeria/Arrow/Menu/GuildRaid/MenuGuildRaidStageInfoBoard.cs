/*
 * Drives the battle and buy-chance buttons on a raid area screen and buys extra attempts from the
 * server. SetUp stores the area number and stage reply and clears old listeners.
 * UpdateActiveButton chooses between battle and purchase from the remaining chance count.
 * OnBuyChance checks gems and the purchase limit against the area chosen in
 * QuestInfo.RaidAreaSelect. After a successful raid/buyChance call, it updates that shared area's
 * counters and raises BUY_CHANCE and then UPDATE.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Guild;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	/// <summary>
	/// レイドエリア画面のステージ情報ボード: 挑戦ボタンの有効切り替えと挑戦回数の購入 (raid/buyChance)
	/// </summary>
	public class MenuGuildRaidStageInfoBoard : MonoBehaviour
	{
		/// <summary>結果</summary>
		public enum ResultType
		{
			/// <summary>表示を更新した</summary>
			UPDATE,
			/// <summary>挑戦回数を買った</summary>
			BUY_CHANCE,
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

		/// <summary>バトルボタン</summary>
		[SerializeField]
		private Button m_battle_button = null;
		/// <summary>挑戦回数購入ボタン</summary>
		[SerializeField]
		private Button m_buy_button = null;

		private Arg m_arg = null;
		private OnFinishedEvent m_on_finished = new OnFinishedEvent();

		public OnFinishedEvent OnFinished { get { return m_on_finished; } }

		/// <summary>ステージ状況 (raid/stage の返信)</summary>
		public ApiArrowRaidStageReceive.JSONData RaidStageReceive { get; set; }

		/// <summary>設定して、終わったら on_end を呼ぶ</summary>
		public void SetUp(Arg arg, UnityAction on_end)
		{
			m_arg = arg;
			this.RaidStageReceive = arg.StageData;
			// Dropping earlier listeners keeps a board that is set up again from notifying stale
			// subscribers; on_end runs synchronously afterwards.
			m_on_finished.RemoveAllListeners();
			if (on_end != null)
			{
				on_end();
			}
		}

		/// <summary>挑戦回数が残っていればバトル、なければ購入ボタンを出す</summary>
		public void UpdateActiveButton(int chance_num)
		{
			// With 0 or fewer chances, battle is disabled and the buy button is shown; with 1 or
			// more, battle is enabled and buy is hidden.
			m_battle_button.interactable = (chance_num > 0);
			m_buy_button.gameObject.SetActive(chance_num <= 0);
		}

		/// <summary>挑戦回数を買う (ジェムが足りなければ知らせる)</summary>
		public void OnBuyChance()
		{
			// This is the area object stored when the area was entered, so the counter changes
			// below are seen by everything else holding it.
			ApiArrowRaidAreaReceive.JSONDataAreas area = GameParameter.GetInstance().QuestInfo.RaidAreaSelect;
			if (GameParameter.GetInstance().UserInfo.Gem < area.chance.buyGem)
			{
				MenuGuild.PlayButtonSE_Error();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_RAID_BUY_CHANCE_NOT_GEM")));
				return;
			}
			// Example: with buyNum 3 and buyMax 3, the limit toast is shown and no request is
			// sent.
			if (area.chance.buyNum >= area.chance.buyMax)
			{
				MenuGuild.PlayButtonSE_Error();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_RAID_BUY_CHANCE_LIMIT")));
				return;
			}
			ApiArrowRaidBuyChanceSend.JSONData send = new ApiArrowRaidBuyChanceSend.JSONData();
			send.area = m_arg.RaidAreaNo;
			send.resetNum = area.resetNum;
			HTTPConnection http = HTTPConnection.Run("raid/buyChance", send, new ApiArrowRaidBuyChanceReceive.JSONData());
			http.OnSuccess.AddListener((HTTPConnection x) =>
			{
				// The local counters are bumped to match the purchase, one more chance and one
				// more buy, before listeners redraw.
				area.chance.num++;
				area.chance.buyNum++;
				m_on_finished.Invoke(ResultType.BUY_CHANCE);
				m_on_finished.Invoke(ResultType.UPDATE);
			});
		}
	}
}
