/*
 * Hosts the chat screen and the chat requests its pages use. Instantiate stores the argument and
 * sets the parent, and Awake creates the shared state and an empty guild status. Start either
 * opens MenuChatTop at once, or first posts an arena or grand arena replay to the world or guild
 * channel and opens the top when that request completes. Log fetches and write requests convert
 * the reply with toMessageInfo and store it as that channel's whole log in ShareInfo. They then
 * report through the caller's event or callback. Destroying the object fires OnFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Chat;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Menu
{
	/// <summary>
	/// チャット画面のメニューコンポーネント: 共有情報 (チャンネルごとのログ、個人チャットの相手) と
	/// チャットのサーバー通信を持ち、MenuChatTop を開く。
	/// アリーナのリプレイ共有から開かれた時は、先にリプレイをチャットに投稿してからそのチャンネルを開く。
	/// </summary>
	public class MenuChat : MonoBehaviour
	{
		/// <summary>このクラスのPrefabのパス</summary>
		private const string PREFAB_PATH = "Menu/Chat/Prefabs/MenuChat";

		/// <summary>チャンネル (タブの並び順)</summary>
		public enum MenuDispTab
		{
			/// <summary>ワールド</summary>
			WORLD = 0,
			/// <summary>ギルド</summary>
			GUILD = 1,
			/// <summary>個人</summary>
			PERSONAL = 2,
			/// <summary>発掘の防衛協力</summary>
			COLLECTING = 3,
		}

		/// <summary>引数</summary>
		[Serializable]
		public class Arg
		{
			/// <summary>開き方</summary>
			public enum MenuDispType
			{
				/// <summary>チャットを開く</summary>
				NORMAL = 0,
				/// <summary>アリーナのリプレイを投稿して開く</summary>
				ARENA_REPLAY,
				/// <summary>グランドアリーナのリプレイを投稿して開く</summary>
				GRAND_ARENA_REPLAY,
			}

			/// <summary>
			/// The fields are serialized so an Arg can be set in the inspector, and the Set methods
			/// return this so calls can be chained.
			/// </summary>
			[SerializeField]
			private RectTransform m_parent = null;
			[SerializeField]
			private MenuDispType m_menu_type = MenuDispType.NORMAL;
			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }
			public MenuDispType MenuType { get { return m_menu_type; } private set { m_menu_type = value; } }
			/// <summary>
			/// Unlike the other properties, OnFinished has a public setter, so a caller can replace
			/// the whole event.
			/// </summary>
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }
			/// <summary>投稿するチャンネルがワールドか (でなければギルド)</summary>
			public bool IsWorld { get; private set; }
			/// <summary>投稿するリプレイ</summary>
			public string TransactionId { get; private set; }
			/// <summary>投稿するメッセージ</summary>
			public string Message { get; private set; }
			/// <summary>グランドアリーナのステージ番号</summary>
			public int StageNo { get; private set; }

			/// <summary>親設定</summary>
			public Arg SetParent(RectTransform parent)
			{
				this.Parent = parent;
				return this;
			}

			/// <summary>アリーナのリプレイを投稿して開く</summary>
			public Arg SetMenuTypeArena(bool is_world, string transaction_id, string message)
			{
				// The replay details are stored along with the type, and Start reads them only
				// when MenuType is not NORMAL.
				this.MenuType = MenuDispType.ARENA_REPLAY;
				this.IsWorld = is_world;
				this.TransactionId = transaction_id;
				this.Message = message;
				return this;
			}

			/// <summary>グランドアリーナのリプレイを投稿して開く</summary>
			public Arg SetMenuTypeGrandArena(bool is_world, string transaction_id, string message, int stage_no)
			{
				this.MenuType = MenuDispType.GRAND_ARENA_REPLAY;
				this.IsWorld = is_world;
				this.TransactionId = transaction_id;
				this.Message = message;
				// StageNo is set only here; arena posts leave it at 0, and Start sends it only for
				// grand arena.
				this.StageNo = stage_no;
				return this;
			}

			/// <summary>終了時に呼ばれる関数を登録</summary>
			public Arg AddOnFinished(UnityAction call)
			{
				// Listeners added here fire from OnDestroy, however the screen is closed.
				this.OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary>終了通知</summary>
		[Serializable]
		public class OnFinishedEvent : UnityEvent { }

		/// <summary>メニュー共有情報</summary>
		public class InMenuShareInfo
		{
			/// <summary>チャットの発言1件</summary>
			public class MessageInfo
			{
				/// <summary>発言の種類 (sub.action)</summary>
				public enum TYPE
				{
					/// <summary>普通のメッセージ</summary>
					NONE = 0,
					/// <summary>デュエルの挑戦</summary>
					LINKED_DUEL = 1,
					/// <summary>デュエルのリプレイ</summary>
					LINKED_DUELREPLAY = 2,
					/// <summary>アリーナのリプレイ</summary>
					LINKED_ARENAREPLAY = 3,
					/// <summary>グランドアリーナのリプレイ</summary>
					LINKED_GARENAREPLAY = 4,
					/// <summary>発掘の防衛協力の依頼</summary>
					LINKED_COLLECTING = 5,
				}

				/// <summary>
				/// Type is cast directly from sub.action, so an action outside the listed values
				/// still lands here as an unnamed enum value.
				/// </summary>
				public TYPE Type { get; set; }
				public long UserId { get; set; }
				public int World { get; set; }
				public string Name { get; set; }
				public int AvatarIcon { get; set; }
				public int VipLevel { get; set; }
				public int Level { get; set; }
				public string GuildName { get; set; }
				public string Message { get; set; }
				/// <summary>書き込み時刻 (UNIX 秒)</summary>
				public int TimeStamp { get; set; }
				/// <summary>
				/// The To fields come from the first recipient only. Otherwise ToName is empty and
				/// the other To fields stay zero.
				/// </summary>
				public long ToUserId { get; set; }
				public string ToName { get; set; }
				public int ToAvatarIcon { get; set; }
				public int ToVipLevel { get; set; }
				public int ToLevel { get; set; }
				public string TransactionId { get; set; }
				/// <summary>
				/// These link fields are filled only when the reply has sub. Without it they keep
				/// their defaults, and the arrays stay null.
				/// </summary>
				public long DefenseId { get; set; }
				public int CollectionKind { get; set; }
				public int[] UnitIds { get; set; }
				public int[] EvolveLvs { get; set; }
				public int[] PromoteLvs { get; set; }
				public int[] UnitLvs { get; set; }
				public long EnemyUserId { get; set; }
				public int BattleStartTime { get; set; }
				public int StageNo { get; set; }
				public int Power { get; set; }

				/// <summary>書き込み時刻 "HH:mm" (端末の時刻帯)</summary>
				public string GetTimeStampStringHHMM()
				{
					// For example, TimeStamp 3600 is 01:00 UTC, which is shifted to the device's
					// time zone before formatting.
					DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(this.TimeStamp).ToLocalTime();
					return time.ToString("HH:mm");
				}
			}

			/// <summary>
			/// Starts on the world channel with no personal target; the logs stay null until a
			/// fetch stores them.
			/// </summary>
			public InMenuShareInfo()
			{
				DispTab = MenuDispTab.WORLD;
				PersonalChatTargetUserName = string.Empty;
			}

			/// <summary>表示中のチャンネル</summary>
			public MenuDispTab DispTab { get; set; }
			/// <summary>
			/// Each log is replaced whole by storeChatList, never appended to.
			/// </summary>
			public MessageInfo[] WorldChatLog { get; set; }
			public MessageInfo[] GuildChatLog { get; set; }
			public MessageInfo[] PersonalChatLog { get; set; }
			public MessageInfo[] CollectingChatLog { get; set; }
			/// <summary>ワールドチャットの今日の書き込み数</summary>
			public int WorldSendNumNow { get; set; }
			/// <summary>ワールドチャットの1日の書き込み上限</summary>
			public int WorldSendNumMax { get; set; }
			/// <summary>個人チャットの相手 (0 は未選択)</summary>
			public long PersonalChatTargetUserID { get; set; }
			public string PersonalChatTargetUserName { get; set; }
			public int PersonalChatTargetUserAvatarIconId { get; set; }
			public int PersonalChatTargetUserVipLevel { get; set; }
			public int PersonalChatTargetTeamLevel { get; set; }
		}

		/// <summary>
		/// Instantiate replaces this default with the caller's Arg.
		/// </summary>
		[SerializeField]
		private Arg m_arg = new Arg();
		/// <summary>チャットトップのPrefab</summary>
		[SerializeField]
		private GameObject m_toppage_prefab = null;
		[SerializeField]
		private RectTransform m_page_parent = null;
		[SerializeField]
		private RectTransform m_dialog_parent = null;

		/// <summary>
		/// Set by openTop so that only one top page is ever created.
		/// </summary>
		private MenuChatTop m_top = null;

		/// <summary>共有情報</summary>
		public InMenuShareInfo ShareInfo { get; private set; }

		/// <summary>ダイアログの親</summary>
		public RectTransform DialogParent { get { return m_dialog_parent; } }

		/// <summary>入力中でなければ true (MenuChatTop が毎フレーム設定する)</summary>
		public bool IsReloaded { get; set; }

		/// <summary>自分のギルドの状態 (guild/status の返信; guildStatus が null ならギルド未所属)</summary>
		public ApiArrowGuildStatusReceive.JSONData GuildStatusData { get; private set; }

		/// <summary>終了時に呼ばれるイベント</summary>
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } }

		/// <summary>画面を開く</summary>
		public static MenuChat Instantiate(Arg arg)
		{
			GameObject obj = GameObject.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
			MenuChat com = obj.GetComponent<MenuChat>();
			com.m_arg = arg;
			// With a null parent the screen stays at the scene root.
			if (arg.Parent != null)
			{
				com.transform.SetParent(arg.Parent, false);
			}
			return com;
		}

		/// <summary>
		/// For an active prefab, Awake runs inside Object.Instantiate, before Instantiate assigns
		/// m_arg, so this setup does not use the argument.
		/// </summary>
		public void Awake()
		{
			this.ShareInfo = new InMenuShareInfo();
			// An empty status stands until StartGuildStatusServerAccess succeeds.
			this.GuildStatusData = new ApiArrowGuildStatusReceive.JSONData();
		}

		public void Start()
		{
			// A normal open goes straight to the top page and posts nothing.
			if (m_arg.MenuType == Arg.MenuDispType.NORMAL)
			{
				openTop();
				return;
			}
			// リプレイを投稿してから、投稿したチャンネルを開く
			this.ShareInfo.DispTab = m_arg.IsWorld ? MenuDispTab.WORLD : MenuDispTab.GUILD;
			// kind is the tab's enum value, so world posts use 0 and guild posts use 1.
			int kind = kindOf(this.ShareInfo.DispTab);
			HTTPConnection http;
			if (m_arg.MenuType == Arg.MenuDispType.GRAND_ARENA_REPLAY)
			{
				ApiArrowChatGrandArenaReplaySend.JSONData send = new ApiArrowChatGrandArenaReplaySend.JSONData();
				send.kind = kind;
				send.message = m_arg.Message;
				send.transactionId = m_arg.TransactionId;
				send.stageNo = m_arg.StageNo;
				// No receive object is given, so the reply body is not read.
				http = HTTPConnection.Run("chat/grandArenaReplay", send, null);
			}
			else
			{
				ApiArrowChatArenaReplaySend.JSONData send = new ApiArrowChatArenaReplaySend.JSONData();
				send.kind = kind;
				send.message = m_arg.Message;
				send.transactionId = m_arg.TransactionId;
				http = HTTPConnection.Run("chat/arenaReplay", send, null);
			}
			// The top page is created only after the post completes; openTop's checks cover a
			// screen destroyed in the meantime or a top already open.
			http.OnComplete.AddListener((HTTPConnection x) => openTop());
		}

		public void OnDestroy()
		{
			// Fires on every destruction, whether from OnClose or from the object being removed
			// any other way.
			this.OnFinished.Invoke();
		}

		/// <summary>閉じる</summary>
		public void OnClose()
		{
			// Everything else, including the OnFinished call, follows from destroying the object.
			Destroy(this.gameObject);
		}

		/// <summary>戻るボタン</summary>
		public void OnReturnButtonClicked()
		{
			PlayButtonSE_Cancel();
			this.OnClose();
		}

		#region Server Access
		/// <summary>チャンネルのログを取得 (chat/chatList)</summary>
		public void StartChatChatListServerAccess(UnityEvent<bool> on_finished, MenuDispTab tab)
		{
			ApiArrowChatChatListSend.JSONData send = new ApiArrowChatChatListSend.JSONData();
			send.kind = kindOf(tab);
			HTTPConnection http = HTTPConnection.Run("chat/chatList", send, null);
			http.OnSuccess.AddListener((HTTPConnection x) =>
			{
				// The log is stored before the caller is told, so on_finished listeners can read
				// the new ShareInfo.
				storeChatList(tab, x.ResponceJson);
				on_finished.Invoke(true);
			});
			// A failure leaves the stored log as it was.
			http.OnError.AddListener((HTTPConnection x) => on_finished.Invoke(false));
		}

		/// <summary>防衛協力のログを取得</summary>
		public void StartChatChatListCaveServerAccess(UnityEvent<bool> on_finished)
		{
			StartChatChatListServerAccess(on_finished, MenuDispTab.COLLECTING);
		}

		/// <summary>自分のギルドの状態を取得 (guild/status)</summary>
		public void StartGuildStatusServerAccess(UnityEvent<bool> on_finished)
		{
			ApiArrowGuildStatusReceive.JSONData rec = new ApiArrowGuildStatusReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("guild/status", new ApiArrowGuildStatusSend.JSONData(), rec);
			http.OnSuccess.AddListener((HTTPConnection x) =>
			{
				// rec is filled by the connection and replaces GuildStatusData only on success.
				this.GuildStatusData = rec;
				on_finished.Invoke(true);
			});
			http.OnError.AddListener((HTTPConnection x) => on_finished.Invoke(false));
		}

		/// <summary>書き込み (chat/writeMessage)。to は個人チャットの相手 (それ以外は 0)</summary>
		public void StartChatWriteMessageServerAccess(UnityAction<bool> on_finished, MenuDispTab tab, string message, long to)
		{
			ApiArrowChatWriteMessageSend.JSONData send = new ApiArrowChatWriteMessageSend.JSONData();
			send.kind = kindOf(tab);
			send.to = to;
			send.message = message;
			// The reply is the channel's fresh log, which runChatList stores.
			runChatList("chat/writeMessage", send, tab, on_finished);
		}

		/// <summary>デュエルの挑戦を書き込む (chat/battle)</summary>
		public void StartChatDuelServerAccess(UnityAction<bool> on_finished, MenuDispTab tab, string message, long to, int[] unit_ids)
		{
			ApiArrowChatBattleSend.JSONData send = new ApiArrowChatBattleSend.JSONData();
			send.kind = kindOf(tab);
			send.to = to;
			send.message = message;
			// The array is copied into the list the request sends.
			send.unitIds = new List<int>(unit_ids);
			runChatList("chat/battle", send, tab, on_finished);
		}

		/// <summary>
		/// 共有されたリプレイを取得 (chat/battleReplay)。kind 2:デュエル 3:アリーナ 4:グランドアリーナ。
		/// 返信はリプレイ画面が読むアリーナ (グランドアリーナ) のリプレイ一覧として GameParameter に置く。
		/// </summary>
		public void StartChatBattleReplayAccess(UnityAction<bool> on_finished, long enemy_user_id, string transaction_id, int battle_start_time, int kind, int write_time, long write_user_id)
		{
			ApiArrowChatBattleReplaySend.JSONData send = new ApiArrowChatBattleReplaySend.JSONData();
			send.enemyUserId = enemy_user_id;
			send.transactionId = transaction_id;
			send.battleStartTime = battle_start_time;
			send.kind = kind;
			send.writeTime = write_time;
			send.writeUserId = write_user_id;
			HTTPConnection http = HTTPConnection.Run("chat/battleReplay", send, null);
			http.OnSuccess.AddListener((HTTPConnection x) =>
			{
				GameParameter gp = GameParameter.GetInstance();
				// Any kind other than 4, duel included, is parsed as an arena replay.
				if (kind == 4)
				{
					gp.GrandArenaReplay = ApiArrowGrandArenaReplayListReceive.ParseOne(x.ResponceJson);
				}
				else
				{
					gp.ArenaReplay = ApiArrowArenaReplayListReceive.ParseOne(x.ResponceJson);
				}
				on_finished(true);
			});
			http.OnError.AddListener((HTTPConnection x) => on_finished(false));
		}

		/// <summary>ブロック (user/addBlockUser)</summary>
		public void StartChatBlockServerAccess(long user_id, int world, UnityAction<bool> on_finished)
		{
			ApiArrowUserAddBlockUserSend.JSONData send = new ApiArrowUserAddBlockUserSend.JSONData();
			send.blockUserId = user_id;
			send.blockWorld = world;
			HTTPConnection http = HTTPConnection.Run("user/addBlockUser", send, null);
			// on_finished is called only on success; no error listener is added.
			http.OnSuccess.AddListener((HTTPConnection x) => on_finished(true));
		}
		#endregion

		#region ボタン音再生
		/// <summary>
		/// Static wrappers let the chat pages play the common sounds through MenuChat.
		/// </summary>
		public static void PlayButtonSE_OK()
		{
			CommonSE.PlayOK();
		}

		public static void PlayButtonSE_Select()
		{
			CommonSE.PlaySelect();
		}

		public static void PlayButtonSE_Cancel()
		{
			CommonSE.PlayCancel();
		}

		public static void PlayButtonSE_Error()
		{
			CommonSE.PlayError();
		}
		#endregion

		#region Private
		private void openTop()
		{
			// this == null catches a MenuChat destroyed before a late reply, and m_top stops a
			// second call from making a second top page.
			if (this == null || m_top != null)
			{
				return;
			}
			// The top receives this menu along with the page parent and the top-page prefab.
			m_top = MenuChatTop.Instantiate(new MenuChatTop.Arg(m_page_parent, m_toppage_prefab, this));
		}

		/// <summary>チャンネルのサーバー上の番号 (chat の kind)</summary>
		private static int kindOf(MenuDispTab tab)
		{
			// The tab order doubles as the server's channel number: WORLD 0, GUILD 1, PERSONAL 2,
			// COLLECTING 3.
			return (int)tab;
		}

		/// <summary>書き込み系: 返信はそのチャンネルの新しいログ (chat/chatList と同じ形)</summary>
		private void runChatList(string command, ApiArrowInterface send, MenuDispTab tab, UnityAction<bool> on_finished)
		{
			// This shares storeChatList with chat/chatList because the reply has the same shape.
			// No error listener is added, so on_finished runs only on success.
			HTTPConnection http = HTTPConnection.Run(command, send, null);
			http.OnSuccess.AddListener((HTTPConnection x) =>
			{
				storeChatList(tab, x.ResponceJson);
				on_finished(true);
			});
		}

		/// <summary>chatList の返信をチャンネルのログにする</summary>
		private void storeChatList(MenuDispTab tab, JSONObject param)
		{
			// A missing JSON body yields an empty log rather than keeping the old one.
			ApiArrowChatChatListReceive.JSONData data = (param != null) ? ApiArrowChatChatListReceive.ParseOne(param) : null;
			List<InMenuShareInfo.MessageInfo> logs = new List<InMenuShareInfo.MessageInfo>();
			if (data != null)
			{
				foreach (ApiArrowChatChatListReceive.JSONDataChatList c in data.chatList)
				{
					logs.Add(toMessageInfo(c));
				}
				// Only world replies update the daily write counters; replies for other channels
				// leave them as they were.
				if (tab == MenuDispTab.WORLD)
				{
					this.ShareInfo.WorldSendNumNow = data.writeNum;
					this.ShareInfo.WorldSendNumMax = data.writeNumMax;
				}
			}
			// An empty array, not null, is stored when the reply had no data.
			InMenuShareInfo.MessageInfo[] arr = logs.ToArray();
			switch (tab)
			{
				case MenuDispTab.WORLD: this.ShareInfo.WorldChatLog = arr; break;
				case MenuDispTab.GUILD: this.ShareInfo.GuildChatLog = arr; break;
				case MenuDispTab.PERSONAL: this.ShareInfo.PersonalChatLog = arr; break;
				case MenuDispTab.COLLECTING: this.ShareInfo.CollectingChatLog = arr; break;
			}
		}

		private static InMenuShareInfo.MessageInfo toMessageInfo(ApiArrowChatChatListReceive.JSONDataChatList c)
		{
			InMenuShareInfo.MessageInfo m = new InMenuShareInfo.MessageInfo();
			m.UserId = c.userId;
			m.World = c.world;
			m.Name = c.name;
			m.AvatarIcon = c.icon;
			m.VipLevel = c.vip;
			m.Level = c.level;
			// A null guild name becomes an empty string.
			m.GuildName = (c.guildName != null) ? c.guildName : string.Empty;
			m.Message = c.message;
			m.TimeStamp = c.write_time;
			// A null first entry in to is treated as having no recipient.
			m.ToName = string.Empty;
			if (c.to != null && c.to.Count > 0 && c.to[0] != null)
			{
				m.ToUserId = c.to[0].userId;
				m.ToName = c.to[0].name;
				m.ToAvatarIcon = c.to[0].icon;
				m.ToVipLevel = c.to[0].vip;
				m.ToLevel = c.to[0].level;
			}
			// Without sub, the message stays a plain NONE message.
			m.Type = InMenuShareInfo.MessageInfo.TYPE.NONE;
			if (c.sub != null)
			{
				m.Type = (InMenuShareInfo.MessageInfo.TYPE)c.sub.action;
				m.TransactionId = c.sub.transactionId;
				m.DefenseId = c.sub.defenseId;
				m.CollectionKind = c.sub.kind;
				// When sub exists, missing arrays become empty arrays instead of null.
				m.UnitIds = (c.sub.unitIds != null) ? c.sub.unitIds.ToArray() : new int[0];
				m.EvolveLvs = (c.sub.evolveLvs != null) ? c.sub.evolveLvs.ToArray() : new int[0];
				m.PromoteLvs = (c.sub.promoteLvs != null) ? c.sub.promoteLvs.ToArray() : new int[0];
				m.UnitLvs = (c.sub.levels != null) ? c.sub.levels.ToArray() : new int[0];
				m.EnemyUserId = c.sub.enemyUserId;
				m.BattleStartTime = c.sub.battleStartTime;
				m.StageNo = c.sub.stageNo;
				m.Power = c.sub.power;
			}
			return m;
		}
		#endregion
	}
}
