/*
 * Holds the dig screens' shared state (the list of digs under defense, the number of defense slots
 * and the guild id) and wraps each cave and chat server command as a coroutine. Each Request
 * method builds a send object and an empty receive object and hands both to the private request
 * helper. That helper starts an HTTPConnection, polls it once per frame until it completes, and
 * reports IsSuccess. The public callback then gets that flag together with the same receive
 * object, so callers should check the flag before reading the reply. Callers must start these
 * coroutines or yield them from their own. Only RequestCaveStatus also writes global state: it
 * stores the status time when the request succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.Dig
{
	/// <summary>
	/// 発掘の共有データとサーバー通信. 発掘トップが作り、各画面が同じものを使う.
	/// Each Request* is a coroutine: it sends the command, waits for the reply and calls back (success, reply).
	/// </summary>
	public class MenuDigBaseManger : MonoBehaviour
	{
		/// <summary>
		/// 探索の種類 (報酬の種類): 0 コイン, 1 経験値.
		/// </summary>
		public enum ExplorerType
		{
			/// <summary>
			/// The int values 0 and 1 matter. RequestCaveOffenseReward sends them to the server as
			/// kind, and MenuDigExp.endDefense compares them with 0 and 1, so reordering the
			/// members changes both.
			/// </summary>
			EXP_TYPE_COIN,
			EXP_TYPE_EXP,
		}

		/// <summary>
		/// 防衛中の発掘ひとつ (cave/status defenseState).
		/// </summary>
		public class DigInfo
		{
			public ExplorerType DigType;
			/// <summary>
			/// MenuDigExp.endDefense takes a dig as finished only when this is exactly 0.
			/// </summary>
			public int CountDownSec;
			/// <summary>
			/// MenuDigExp passes this as the defense id to RequestCaveDefenseEnd.
			/// </summary>
			public long DigPos;
			public int UnitId;

			/// <summary>
			/// Returns this, so a new DigInfo can be filled and passed to SetDigInfomation in one
			/// expression.
			/// </summary>
			public DigInfo SetInfomation(ExplorerType type, int count_down_sec, long pos, int unit_id)
			{
				DigType = type;
				CountDownSec = count_down_sec;
				DigPos = pos;
				UnitId = unit_id;
				return this;
			}
		}

		/// <summary>
		/// Filled only through SetDigInfomation and emptied only by ClearDigInfomation. MenuDigExp
		/// reads its count and entries.
		/// </summary>
		private List<DigInfo> m_dig_infomations = new List<DigInfo>();

		/// <summary>防衛中の発掘</summary>
		public List<DigInfo> DigInfomations { get { return m_dig_infomations; } }
		/// <summary>防衛枠の数</summary>
		public int MaxSpace { get; set; }
		/// <summary>所属ギルド (0: 無所属)</summary>
		public int GuildID { get; set; }

		/// <summary>
		/// Creates a parentless GameObject that carries only this component. Nothing here destroys
		/// it, so the owner must.
		/// </summary>
		public static MenuDigBaseManger Instantiate()
		{
			GameObject go = new GameObject("MenuDigBaseManger");
			return go.AddComponent<MenuDigBaseManger>();
		}

		/// <summary>
		/// Call this before refilling the list from a new status reply. SetDigInfomation only
		/// appends, so without it old entries stay alongside the new ones.
		/// </summary>
		public void ClearDigInfomation()
		{
			m_dig_infomations.Clear();
		}

		public void SetDigInfomation(DigInfo info)
		{
			// Appends without checking for duplicates.
			m_dig_infomations.Add(info);
		}

		/// <summary>
		/// 残り時間の表示 (秒 → "m:ss", 一時間以上は "h:mm:ss").
		/// </summary>
		public string UpdateTextState(int sec)
		{
			// Negative seconds are clamped to 0 before formatting, e.g. -3 is formatted as 0.
			return TimeHelper.CreateHHMMSSTimeString(sec < 0 ? 0 : sec);
		}

		public IEnumerator RequestCaveStatus(System.Action<bool, ApiArrowCaveStatusReceive.JSONData> on_finished)
		{
			// Created before the request so the lambda can pass the same instance to on_finished.
			ApiArrowCaveStatusReceive.JSONData rec = new ApiArrowCaveStatusReceive.JSONData();
			yield return request("cave/status", new ApiArrowCaveStatusSend.JSONData(), rec, (bool success) =>
			{
				if (success)
				{
					// The time is stamped only on success, so a failed request leaves the previous
					// status time in place.
					GameParameter.GetInstance().QuestInfo.CaveStatusSetTime = TimeHelper.GetNowUnixTime();
				}
				on_finished(success, rec);
			});
		}

		public IEnumerator RequestCaveOffenseSearch(bool reset, System.Action<bool, ApiArrowCaveOffenseSearchReceive.JSONData> on_finished)
		{
			ApiArrowCaveOffenseSearchSend.JSONData send = new ApiArrowCaveOffenseSearchSend.JSONData();
			// The bool goes to the server as 1 or 0.
			send.reset = reset ? 1 : 0;
			ApiArrowCaveOffenseSearchReceive.JSONData rec = new ApiArrowCaveOffenseSearchReceive.JSONData();
			yield return request("cave/offenseSearch", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveOffenseReward(ExplorerType kind, System.Action<bool, ApiArrowCaveOffenseRewardReceive.JSONData> on_finished)
		{
			ApiArrowCaveOffenseRewardSend.JSONData send = new ApiArrowCaveOffenseRewardSend.JSONData();
			// Sends the enum's int value: 0 for coin, 1 for exp.
			send.kind = (int)kind;
			ApiArrowCaveOffenseRewardReceive.JSONData rec = new ApiArrowCaveOffenseRewardReceive.JSONData();
			yield return request("cave/offenseReward", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveLog(System.Action<bool, ApiArrowCaveLogReceive.JSONData> on_finished)
		{
			ApiArrowCaveLogReceive.JSONData rec = new ApiArrowCaveLogReceive.JSONData();
			yield return request("cave/log", new ApiArrowCaveLogSend.JSONData(), rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveLogDetail(long log_id, System.Action<bool, ApiArrowCaveLogDetailReceive.JSONData> on_finished)
		{
			ApiArrowCaveLogDetailSend.JSONData send = new ApiArrowCaveLogDetailSend.JSONData();
			send.logId = log_id;
			ApiArrowCaveLogDetailReceive.JSONData rec = new ApiArrowCaveLogDetailReceive.JSONData();
			yield return request("cave/logDetail", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveGetStamina(long log_id, System.Action<bool, ApiArrowCaveGetStaminaReceive.JSONData> on_finished)
		{
			ApiArrowCaveGetStaminaSend.JSONData send = new ApiArrowCaveGetStaminaSend.JSONData();
			send.logId = log_id;
			ApiArrowCaveGetStaminaReceive.JSONData rec = new ApiArrowCaveGetStaminaReceive.JSONData();
			yield return request("cave/getStamina", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveDefenseInviteList(int guild_id, System.Action<bool, ApiArrowCaveDefenseInviteListReceive.JSONData> on_finished)
		{
			ApiArrowCaveDefenseInviteListSend.JSONData send = new ApiArrowCaveDefenseInviteListSend.JSONData();
			send.guildId = guild_id;
			ApiArrowCaveDefenseInviteListReceive.JSONData rec = new ApiArrowCaveDefenseInviteListReceive.JSONData();
			yield return request("cave/defenseInviteList", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestChatCaveInvite(long defense_id, int kind, List<long> to, string message, System.Action<bool, ApiArrowChatCaveReceive.JSONData> on_finished)
		{
			ApiArrowChatCaveSend.JSONData send = new ApiArrowChatCaveSend.JSONData();
			send.defenseId = defense_id;
			send.kind = kind;
			send.to = to;
			send.message = message;
			ApiArrowChatCaveReceive.JSONData rec = new ApiArrowChatCaveReceive.JSONData();
			yield return request("chat/cave", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveDefenseStart(int cave_id, List<int> unit_ids, System.Action<bool, ApiArrowCaveDefenseStartReceive.JSONData> on_finished)
		{
			ApiArrowCaveDefenseStartSend.JSONData send = new ApiArrowCaveDefenseStartSend.JSONData();
			send.caveId = cave_id;
			// Copies the caller's list, so later changes to unit_ids do not alter what is sent.
			send.unitIds = new List<int>(unit_ids);
			ApiArrowCaveDefenseStartReceive.JSONData rec = new ApiArrowCaveDefenseStartReceive.JSONData();
			yield return request("cave/defenseStart", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveDefenseEnd(long defense_id, System.Action<bool, ApiArrowCaveDefenseEndReceive.JSONData> on_finished)
		{
			ApiArrowCaveDefenseEndSend.JSONData send = new ApiArrowCaveDefenseEndSend.JSONData();
			send.defenseId = defense_id;
			ApiArrowCaveDefenseEndReceive.JSONData rec = new ApiArrowCaveDefenseEndReceive.JSONData();
			yield return request("cave/defenseEnd", send, rec, (bool success) => on_finished(success, rec));
		}

		public IEnumerator RequestCaveDefenseStatus(System.Action<bool, ApiArrowCaveDefenseStatusReceive.JSONData> on_finished)
		{
			ApiArrowCaveDefenseStatusReceive.JSONData rec = new ApiArrowCaveDefenseStatusReceive.JSONData();
			yield return request("cave/defenseStatus", new ApiArrowCaveDefenseStatusSend.JSONData(), rec, (bool success) => on_finished(success, rec));
		}

		/// <summary>
		/// Sends one command and waits for its end; calls back with whether it succeeded.
		/// </summary>
		private IEnumerator request(string command, ApiArrowInterface send, ApiArrowInterface receive, System.Action<bool> on_finished)
		{
			HTTPConnection http = HTTPConnection.Run(command, send, receive);
			// Waits one frame per loop and has no timeout of its own; it ends only when IsComplete
			// turns true.
			while (!http.IsComplete)
			{
				yield return null;
			}
			// The callback runs in the same frame that completion is seen.
			on_finished(http.IsSuccess);
		}
	}
}
