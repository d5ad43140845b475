/*
 * Shows a two-sided battle summary with names, win and lose marks, avatars and unit icons for
 * arena replays, grand-arena replays and mock battle results. Instantiate loads the prefab, stores
 * the Arg and calls setup. setup picks a data source by DisplayType, fills a new InMenuShareInfo
 * with two parties, reparents the panel and draws both sides in setupDisp. If a source is absent,
 * the builder falls back to dummy data, so setupDisp still finds two entries. The buttons close
 * the panel, reopen a battle scene in replay mode, or open the statistics panel, and each
 * destruction raises the Arg's finished event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Utility.Residence;


namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultArenaReplay : MonoBehaviour {

		private const string PREFAB_PATH = "Menu/Result/MenuResultArenaReplay";

		/// <summary>
		/// Order matters: OnReplayButtonClicked indexes its scene table by the numeric value of
		/// these members, so inserting or reordering members changes which scene each one opens.
		/// </summary>
		public enum DisplayType
		{
			ARENA,
			CHAT_MOCK,
			CHAT_REPLAY_GRAND_ARENA,
			CHAT_REPLAY_ARENA,
			CHAT_REPLAY_MOCK,
			CHAT_REPLAY_RESULT_GRAND_ARENA,
			CHAT_REPLAY_RESULT_ARENA,
			CHAT_REPLAY_RESULT_MOCK,
			CHAT_RESULT_MOCK,
		};

		/// <summary>
		/// 初期化パラメータ
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			RectTransform m_parent;

			[SerializeField]
			DisplayType m_disp_type;

			[SerializeField]
			OnFinishedEvent m_on_finished = new OnFinishedEvent();

			/// <summary>
			/// 親を取得
			/// </summary>
			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }


			/// <summary>
			/// アーナの種類
			/// </summary>
			public DisplayType DispType { get { return m_disp_type; } private set { m_disp_type = value; } }

			/// <summary>
			/// 終了時のイベントを取得
			/// </summary>
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			public Arg SetParent(RectTransform parent)
			{
				Parent = parent;
				return this;
			}

			/// <summary>
			/// The display type selects both the data builder in setup and the button set in
			/// setupDisp.
			/// </summary>
			public Arg SetDispType(DisplayType dispType)
			{
				DispType = dispType;
				return this;
			}



			/// <summary>
			/// 終了時のイベントを登録
			/// </summary>
			public Arg AddOnFinished( UnityAction call )
			{
				// Listeners take no arguments, unlike the high-score panel's event, and are raised
				// from OnDestroy.
				OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary>
		/// 終了時のコールバック
		/// </summary>
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent {}

		/// <summary>
		/// メニュー内で共有する対戦情報
		/// </summary>
		public class InMenuShareInfo
		{
			/// <summary>
			/// Stays null until a builder in setup assigns a two-element array; slots 0 and 1 are
			/// the two sides that setupDisp draws.
			/// </summary>
			private InMenuPartyInfo[] m_party_info;

			public InMenuShareInfo()
			{
				m_party_info = null;
			}

			/// <summary>
			/// パーティ情報
			/// </summary>
			public InMenuPartyInfo[] PartyInfo { get { return m_party_info; } set { m_party_info = value; } }

			/// <summary>
			/// Data holder for one side; the constructor starts with zero values, an empty name,
			/// IsWin false and null ChrInfo, and each builder replaces these.
			/// </summary>
			public class InMenuPartyInfo
			{
				private int m_avatar_icon;
				private int m_level;
				private string m_name;
				private bool m_is_win;
				private InMenuChrInfo[] m_chr_info;

				public InMenuPartyInfo()
				{
					AvatarIcon = 0;
					Level = 0;
					Name = string.Empty;
					IsWin = false;
					ChrInfo = null;
				}

				public int AvatarIcon { get { return m_avatar_icon; } set { m_avatar_icon = value; } }

				public int Level { get { return m_level; } set { m_level = value; } }

				public string Name { get { return m_name; } set { m_name = value; } }

				public bool IsWin { get { return m_is_win; } set { m_is_win = value; } }

				public InMenuChrInfo[] ChrInfo { get { return m_chr_info; } set { m_chr_info = value; } }

				public class InMenuChrInfo
				{
					private int m_icon_id;
					private int m_level;

					public InMenuChrInfo()
					{
						IconId = 0;
						Level = 0;
					}

					public int IconId { get { return m_icon_id; } set { m_icon_id = value; } }

					public int Level { get { return m_level; } set { m_level = value; } }
				}
			}
		}

		/// <summary>
		/// 親を取得
		/// </summary>
		public RectTransform Parent { get { return m_arg.Parent; } }

		/// <summary>
		/// 完了時の処理にイベントを追加
		/// </summary>
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }


		/// <summary>
		/// 引数
		/// </summary>
		[SerializeField]
		private Arg m_arg;

		/// <summary>
		/// Each spawned unit icon gets this value for both X and Y scale, 0.5 by default, with Z
		/// kept at 1.
		/// </summary>
		[SerializeField]
		private float m_chricon_scale = 0.5f;

		[SerializeField]
		private GameObject m_chricon_prefab;

		[SerializeField]
		private AvatarIcon[] m_avataricon;

		[SerializeField]
		private RectTransform[] m_chricon_parent;

		[SerializeField]
		private Text[] m_party_name_text;

		[SerializeField]
		private GameObject[] m_win_icon;

		[SerializeField]
		private GameObject[] m_lose_icon;

		[SerializeField]
		private GameObject m_buttonroot_arena;

		[SerializeField]
		private GameObject m_buttonroot_chat;

		private InMenuShareInfo m_in_menu_share_info;
		public InMenuShareInfo ShareInfo{ get{ return m_in_menu_share_info; } }

		/// <summary>
		/// 引数を設定
		/// </summary>
		private void setArg(Arg arg)
		{
			m_arg = arg;
		}
		
		/// <summary>
		/// 初期設定をする
		/// </summary>
		private void setup()
		{
			// A new share object is made on each setup call, so no previous party data carries
			// over.
			m_in_menu_share_info = new InMenuShareInfo();

			// CHAT_MOCK and CHAT_REPLAY_MOCK read regular arena replay data, the two grand-arena
			// types read per-wave grand-arena data, and only CHAT_RESULT_MOCK reads the live
			// battle.
			switch (m_arg.DispType)
			{
				case DisplayType.ARENA:  
				case DisplayType.CHAT_REPLAY_ARENA:
				case DisplayType.CHAT_REPLAY_RESULT_ARENA:
				case DisplayType.CHAT_REPLAY_MOCK:
				case DisplayType.CHAT_MOCK:
				case DisplayType.CHAT_REPLAY_RESULT_MOCK:
					createShareDataFromArenaReplay();
					break;
				case DisplayType.CHAT_REPLAY_GRAND_ARENA:
				case DisplayType.CHAT_REPLAY_RESULT_GRAND_ARENA:
					createShareDataFromGrandArenaReplay();
					break;
				case DisplayType.CHAT_RESULT_MOCK:
					createShareDataForMockResult();
					break;
			}
			
			if (null != Parent)
			{
				transform.SetParent(Parent, false);
			}
			setupDisp();
		}
		private void setupDisp()
		{
			// Both sides are drawn, so PartyInfo and every serialized array used here need at
			// least two entries.
			for (int i = 0; i < 2; ++i)
			{
				//名前
				m_party_name_text[i].text = ShareInfo.PartyInfo[i].Name;
				//勝敗
				if (m_arg.DispType != DisplayType.CHAT_MOCK) {
					// Every type except CHAT_MOCK shows exactly one mark per side, chosen by
					// IsWin; CHAT_MOCK hides both.
					m_win_icon [i].SetActive (ShareInfo.PartyInfo [i].IsWin);
					m_lose_icon [i].SetActive (!ShareInfo.PartyInfo [i].IsWin);
				} 
				else
				{
					m_win_icon [i].SetActive (false);
					m_lose_icon [i].SetActive (false);
				}
				//アバター
				m_avataricon[i].IconId = ShareInfo.PartyInfo[i].AvatarIcon;
				m_avataricon[i].Level = ShareInfo.PartyInfo[i].Level;
				//キャラアイコンを生成
				for (int j = 0; j < ShareInfo.PartyInfo[i].ChrInfo.Length; ++j)
				{
					// One icon is spawned under that side's parent for each ChrInfo entry, so a
					// side with five units gets five icons.
					GameObject obj = (GameObject)GameObject.Instantiate(m_chricon_prefab);
					obj.transform.SetParent(m_chricon_parent[i]);
					obj.transform.localScale = new Vector3(m_chricon_scale, m_chricon_scale, 1.0f);

					CharIcon icon = obj.GetComponent<Menu.Common.CharIcon>();
					icon.SetIcon(ShareInfo.PartyInfo[i].ChrInfo[j].IconId, 0);

					icon.Lv = ShareInfo.PartyInfo[i].ChrInfo[j].Level;
				}

			}
			// ARENA and all result types get the arena button set; CHAT_MOCK and the three chat
			// replay types get the chat button set.
			switch(m_arg.DispType)
			{
				case DisplayType.ARENA:
				case DisplayType.CHAT_REPLAY_RESULT_ARENA:
				case DisplayType.CHAT_REPLAY_RESULT_GRAND_ARENA:
				case DisplayType.CHAT_REPLAY_RESULT_MOCK:
				case DisplayType.CHAT_RESULT_MOCK:
					m_buttonroot_arena.SetActive(true);
					m_buttonroot_chat.SetActive(false);
					break;
				default:
					m_buttonroot_arena.SetActive(false);
					m_buttonroot_chat.SetActive(true);
					break;
			}
		}
	   //デバッグ用情報作成
       private void createDmyShareData()
		{
			// Fallback data: two parties of five units each, with the first marked as the winner,
			// levels 0 to 4, and icon ids counting up from a fixed base.
			ShareInfo.PartyInfo = new InMenuShareInfo.InMenuPartyInfo[2];
			for (int i = 0; i < 2; ++i)
			{
				ShareInfo.PartyInfo[i] = new InMenuShareInfo.InMenuPartyInfo();
				ShareInfo.PartyInfo[i].AvatarIcon = 0;
				ShareInfo.PartyInfo[i].IsWin = (i == 0) ? true : false;
				ShareInfo.PartyInfo[i].Level = 1;
				ShareInfo.PartyInfo[i].Name = "DmyName_" + i;
				ShareInfo.PartyInfo[i].ChrInfo = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo[5];
				for (int j = 0; j < 5; j++)
				{
					ShareInfo.PartyInfo[i].ChrInfo[j] = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo();
					ShareInfo.PartyInfo[i].ChrInfo[j].IconId = 10000101 + j;
					ShareInfo.PartyInfo[i].ChrInfo[j].Level = j;
				}
			}
		}

		//対戦結果（モック）情報作成
		private void createShareDataForMockResult()
		{
			BattleSystemManager bsm = BattleSystemManager.GetInstance();
			GameParameter gp = GameParameter.GetInstance();
			
			// With no battle manager there is no battle to read, so the dummy data is shown
			// instead.
			if (bsm == null)
			{
				createDmyShareData();
				return;
			}

			int idx = 0;
			int idx_enemy = 1;

			//自分側と敵側の判定
			BattleParty bp;
			BattleParty bp_enemy;
			// The party not flagged as the battle-area enemy is the player's and goes into slot 0;
			// the other party goes into slot 1.
			if (!bsm.GetParty(false).IsBattleAreaEnemy())
			{
				bp = bsm.GetParty(false);
				bp_enemy = bsm.GetParty(true);
			}
			else
			{
				bp = bsm.GetParty(true);
				bp_enemy = bsm.GetParty(false);
			}
			BattleCharacter[] chr = bp.GetCharacters();
			BattleCharacter[] chr_enemy = bp_enemy.GetCharacters();
			ShareInfo.PartyInfo = new InMenuShareInfo.InMenuPartyInfo[2];
			ShareInfo.PartyInfo[idx] = new InMenuShareInfo.InMenuPartyInfo();
			// The player's avatar, level and name come from UserInfo, while the units come from
			// the battle characters.
			ShareInfo.PartyInfo[idx].AvatarIcon = gp.UserInfo.Avatar;
			// Each side's IsWin depends only on whether that side's own party is wiped out.
			ShareInfo.PartyInfo[idx].IsWin = !bp.IsWipeOut();
			ShareInfo.PartyInfo[idx].Level = gp.UserInfo.TeamLevel;
			ShareInfo.PartyInfo[idx].Name = gp.UserInfo.Nickname;
			ShareInfo.PartyInfo[idx].ChrInfo = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo[chr.Length];
			for (int j = 0; j < chr.Length; j++)
			{
				BattleCharaParam chrParam = chr[j].GetBattleCharaParam();
				ShareInfo.PartyInfo[idx].ChrInfo[j] = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo();
				// The icon id combines the unit id, evo_rank and grade through GetUnitIconID, in
				// the same way as the replay builders.
				ShareInfo.PartyInfo[idx].ChrInfo[j].IconId = GameParameter.GetUnitIconID( chr[j].CharacterUnitID , chrParam.evo_rank , chrParam.grade );
				ShareInfo.PartyInfo[idx].ChrInfo[j].Level = (chrParam.level);
			}

			//敵側です
			ShareInfo.PartyInfo[idx_enemy] = new InMenuShareInfo.InMenuPartyInfo();
			// The opponent's profile data comes from DuelPlayerInfo.
			ShareInfo.PartyInfo[idx_enemy].AvatarIcon = gp.DuelPlayerInfo.avatarIcon;
			ShareInfo.PartyInfo[idx_enemy].IsWin = !bp_enemy.IsWipeOut();
			ShareInfo.PartyInfo[idx_enemy].Level = gp.DuelPlayerInfo.teamLevel;
			ShareInfo.PartyInfo[idx_enemy].Name = gp.DuelPlayerInfo.name;
			ShareInfo.PartyInfo[idx_enemy].ChrInfo = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo[chr_enemy.Length];
			for (int j = 0; j < chr_enemy.Length; j++)
			{
				BattleCharaParam chrParam = chr_enemy[j].GetBattleCharaParam ();
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j] = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo();
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j].IconId = GameParameter.GetUnitIconID( chr_enemy[j].CharacterUnitID , chrParam.evo_rank , chrParam.grade );
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j].Level = (chrParam.level);
			}

		}
		//アリーナ・グランドアリーナリプレイ情報作成
		private void createShareDataFromArenaReplay()
		{
			GameParameter gp = GameParameter.GetInstance();
			
			if (gp.ArenaReplay == null)
			{
				createDmyShareData();
				return;
			}

			ApiArrowArenaReplayListReceive.JSONData jsondata = gp.ArenaReplay;
			// SelectReplayNum chooses which replay entry is shown and must be a valid index into
			// replayList.
			ApiArrowArenaReplayListReceive.JSONDataReplayList rl = jsondata.replayList[gp.SelectReplayNum];
			
            // Slot 0 holds the attack-prefixed fields and battleUnits; slot 1 holds the unprefixed
            // fields and wavesPvp.
            int idx = 0;
			int idx_enemy = 1;
			ShareInfo.PartyInfo = new InMenuShareInfo.InMenuPartyInfo[2];
			ShareInfo.PartyInfo[idx] = new InMenuShareInfo.InMenuPartyInfo();
			ShareInfo.PartyInfo[idx].AvatarIcon = rl.attackIcon;
			// A win value of 1 marks slot 0 as the winner; any other value gives the win to slot
			// 1, so exactly one side is marked.
			ShareInfo.PartyInfo[idx].IsWin = (rl.win == 1) ? true : false;
            ShareInfo.PartyInfo[idx].Level = rl.attackLevel;
            ShareInfo.PartyInfo[idx].Name = rl.attackName;
            ShareInfo.PartyInfo[idx].ChrInfo = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo[rl.battleUnits.Count];
			for (int j = 0; j < rl.battleUnits.Count; j++)
			{
				ShareInfo.PartyInfo[idx].ChrInfo[j] = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo();
				ShareInfo.PartyInfo[idx].ChrInfo[j].IconId = GameParameter.GetUnitIconID(rl.battleUnits[j].id, rl.battleUnits[j].evolveLv, rl.battleUnits[j].promoteLv);
				ShareInfo.PartyInfo[idx].ChrInfo[j].Level = rl.battleUnits[j].level;
			}

			ShareInfo.PartyInfo[idx_enemy] = new InMenuShareInfo.InMenuPartyInfo();
			ShareInfo.PartyInfo[idx_enemy].AvatarIcon = rl.icon;
			ShareInfo.PartyInfo[idx_enemy].IsWin = (rl.win == 1) ? false : true;
            ShareInfo.PartyInfo[idx_enemy].Level = rl.level;
            ShareInfo.PartyInfo[idx_enemy].Name = rl.name;
            ShareInfo.PartyInfo[idx_enemy].ChrInfo = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo[rl.wavesPvp.Count];
			for (int j = 0; j < rl.wavesPvp.Count; j++)
			{
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j] = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo();
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j].IconId = GameParameter.GetUnitIconID(rl.wavesPvp[j].id, rl.wavesPvp[j].evolveLv, rl.wavesPvp[j].promoteLv);
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j].Level = rl.wavesPvp[j].level;
			}

        }

		private void createShareDataFromGrandArenaReplay()
		{
			GameParameter gp = GameParameter.GetInstance();

			if (gp.GrandArenaReplay == null)
			{
				createDmyShareData();
				return;
			}
			ApiArrowGrandArenaReplayListReceive.JSONData jsondata = gp.GrandArenaReplay;
			ApiArrowGrandArenaReplayListReceive.JSONDataReplayList rl = jsondata.replayList[gp.SelectReplayNum];

			int idx = 0;
			int idx_enemy = 1;
			// When attack is 0 the slots swap, so the attack-prefixed data lands in slot 1 and the
			// other side in slot 0.
			if(rl.attack == 0)
			{
				idx = 1;
				idx_enemy = 0;
			}

			int win = 0;
			int lose = 0;
			// Reads win entries from index 0 until either count passes 1: for [1,0,1] it stops
			// after three entries with win at 2, and for [0,0] it stops after two entries with
			// lose at 2.
			for (int j = 0; win <= 1 && lose <= 1; j++)
			{
				if (rl.win[j] == 1)
				{
					win++;
				}
				else
				{
					lose++;
				}
			}
			bool is_result_win = (win >= 2) ? true : false;

			ShareInfo.PartyInfo = new InMenuShareInfo.InMenuPartyInfo[2];

			// Only the wave chosen by SelectWaveNum is shown; its outcome and both teams' units
			// all come from this index.
			int waveNo = gp.SelectWaveNum;				//ウェーブ数を取得
			// A win value of 0 marks the attack-prefixed side as the loser of this wave; any other
			// value marks it as the winner, and the other side gets the opposite.
			is_result_win = (rl.win[waveNo] == 0) ? false : true;
			ShareInfo.PartyInfo[idx] = new InMenuShareInfo.InMenuPartyInfo();
			ShareInfo.PartyInfo[idx].AvatarIcon = rl.attackIcon;
			ShareInfo.PartyInfo[idx].IsWin = (is_result_win) ? true : false;
			ShareInfo.PartyInfo[idx].Level = rl.attackLevel;
			ShareInfo.PartyInfo[idx].Name = rl.attackName;
			// The attack-prefixed side's units come from the selected wave's team in the first
			// battleUnits entry; the other side's units come from the first wavesPvp entry in the
			// same way.
			ShareInfo.PartyInfo[idx].ChrInfo = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo[rl.battleUnits[0].teams[waveNo].units.Count];
			for (int j = 0; j < rl.battleUnits[0].teams[waveNo].units.Count; j++)
			{
				ShareInfo.PartyInfo[idx].ChrInfo[j] = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo();
				ShareInfo.PartyInfo[idx].ChrInfo[j].IconId = GameParameter.GetUnitIconID(rl.battleUnits[0].teams[waveNo].units[j].id,
					rl.battleUnits[0].teams[waveNo].units[j].evolveLv, rl.battleUnits[0].teams[waveNo].units[j].promoteLv);
				ShareInfo.PartyInfo[idx].ChrInfo[j].Level = rl.battleUnits[0].teams[waveNo].units[j].level;
			}

			ShareInfo.PartyInfo[idx_enemy] = new InMenuShareInfo.InMenuPartyInfo();
			ShareInfo.PartyInfo[idx_enemy].AvatarIcon = rl.icon;
			ShareInfo.PartyInfo[idx_enemy].IsWin = (is_result_win) ? false : true;
			ShareInfo.PartyInfo[idx_enemy].Level = rl.level;
			ShareInfo.PartyInfo[idx_enemy].Name = rl.name;
			ShareInfo.PartyInfo[idx_enemy].ChrInfo = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo[rl.wavesPvp[0].teams[waveNo].units.Count];
			for (int j = 0; j < rl.wavesPvp[0].teams[waveNo].units.Count; j++)
			{
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j] = new InMenuShareInfo.InMenuPartyInfo.InMenuChrInfo();
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j].IconId = GameParameter.GetUnitIconID(rl.wavesPvp[0].teams[waveNo].units[j].id, 
					rl.wavesPvp[0].teams[waveNo].units[j].evolveLv, rl.wavesPvp[0].teams[waveNo].units[j].promoteLv);
				ShareInfo.PartyInfo[idx_enemy].ChrInfo[j].Level = rl.wavesPvp[0].teams[waveNo].units[j].level;
			}

		}
		/// <summary>
		/// インスタンス作成
		/// </summary>
		static public MenuResultArenaReplay Instantiate(Arg arg)
		{
			// setArg must run before setup, because setup reads m_arg for the display type and the
			// parent.
			MenuResultArenaReplay result = ((GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuResultArenaReplay>();
			result.setArg(arg);
			result.setup();

			return result;
		}

		/// <summary>
		/// インスタンスを破棄
		/// </summary>
		static public void Destroy(MenuResultArenaReplay arg)
		{
			GameObject.Destroy(arg.gameObject);
		}


		public void Awake()
		{
		}

		public void Update()
		{
		}

		public void OnDestroy()
		{
			// Raised whenever the object is destroyed, whether through OnClose, a button handler
			// or an outside Destroy call.
			OnFinished.Invoke();
		}

		public void OnClose()
		{
			Destroy(this);
		}

		public void OnReturnButtonClicked()
		{
			// The return and close buttons behave the same way: they play the scene-change sound
			// and destroy the panel.
			Utility.Miscellaneous.CommonSE.PlaySceneChange();
			GameObject.Destroy( this.gameObject );
		}

		public void OnCloseButtonClicked()
		{
			Utility.Miscellaneous.CommonSE.PlaySceneChange();
			GameObject.Destroy( this.gameObject );
		}

		public void OnReplayButtonClicked()
		{
			Utility.Miscellaneous.CommonSE.PlaySceneChange();
			// For ARENA, the replay button only plays the sound.
			if (m_arg.DispType != DisplayType.ARENA)
			{
				// Indexed by the DisplayType value: CHAT_REPLAY_GRAND_ARENA (2), CHAT_REPLAY_ARENA
				// (3) and CHAT_REPLAY_MOCK (4) map to battle scenes, and the empty entries make
				// every other type return without changing the scene.
				string[] scene_name = {
							"","","BattleGrandArena",
							"BattleArena","BattleMock",
							"","","",""};
				if (string.IsNullOrEmpty(scene_name[(int)m_arg.DispType]))
				{
					return;
				}
				// Both static settings are made before ChangeScene; after that the panel destroys
				// itself, which raises OnFinished.
				BattleSystemManager.SetReplayMode ();
				GameParameter.GetInstance().OpenHomeWindow = "Chat";
				SceneManager.ChangeScene(scene_name[(int)m_arg.DispType]);
				GameObject.Destroy( this.gameObject );
			}
			
		}
		
		//能力表示ボタン
		public void OnAbilityButtonClicked()
		{
			Utility.Miscellaneous.CommonSE.PlaySelect();
			// Opens the statistics panel using the stored ResultInfo; this panel stays open.
			MenuResultStatistics.Instantiate(new MenuResultStatistics.Arg(GameParameter.GetInstance().ResultInfo));

		}

		public void OnOpenEnd()
		{
		}

	}
}
