/*
 * Keeps the device-side options (audio volumes, language, notification switches, read scenarios,
 * battle defaults, login ID and hash) in one lazily created instance, stored as JSON in the file
 * named by OPTION_FILENAME. Construction runs init for defaults, then load when the file exists,
 * then pushes the volumes to AudioManager, so any setting missing from the file keeps its init
 * value. Setters change only memory; nothing reaches the file until the static Save call
 * serializes every field again. Scenario progress is kept as one colon-joined string per stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Boomlagoon.JSON;

using LocalizeInfo = Dalmeria.Arrow.Utility.Residence.LocalizeInfo;

using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Audio;

using UnityEngine;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	/// <summary>
	/// セーブデータ。<para />
	/// 主に本体に保持させるオーディオやストーリースキップ有無管理したい。
	/// あといつまでも保持するデータに関しても。
	/// </summary>
	public class SaveData
	{
		/// <summary>
		/// オーディオ音量データ。
		/// </summary>
		/// [0,1] * Max
		struct AudioVolume
		{
			/// <summary>
			/// Each volume is a factor from 0 to 1; Init starts all three at 1.
			/// </summary>
			[Range(0.0f, 1.0f)]
			public float bgm;
			[Range(0.0f, 1.0f)]
			public float se;
			[Range(0.0f, 1.0f)]
			public float voice;

			public static AudioVolume Init()
			{
				AudioVolume init_volume = new AudioVolume();
				init_volume.bgm		= 1.0f;
				init_volume.se		= 1.0f;
				init_volume.voice	= 1.0f;
				return init_volume;
			}

			/// <summary>
			/// Copies the three values into AudioManager; within this class it runs only at the end
			/// of the constructor, so the volume setters change stored values without touching
			/// AudioManager.
			/// </summary>
			public void Apply()
			{
				AudioManager.SetVolume(AudioManager.CategoryType.BGM,   this.bgm);
				AudioManager.SetVolume(AudioManager.CategoryType.SE,    this.se);
				AudioManager.SetVolume(AudioManager.CategoryType.VOICE, this.voice);
			}
		}

		/// <summary>
		/// 通知種別
		/// </summary>
		public enum NotificationType
		{
			/// <summary>
			/// The member names double as keys inside the saved Notification object, and Size, the
			/// member count, sets the length of the bit array; renaming a member loses its saved
			/// switch, which then reads as on.
			/// </summary>
			Stamina1200,
			Stamina1800,
			Stamina2100,
			StaminaFull,
			ArenaReward,
			DigFinished,
			GoldGacha,
			RemoteNotice,

			Size
		}

		/// <summary>
		/// ファイル名。
		/// </summary>
		public const string OPTION_FILENAME = "option";

		/// <summary>
		/// Created by the first GetInstance or Save call; no member of this class clears it, so the
		/// file is read once per process.
		/// </summary>
		private static SaveData s_instance;
		
		////////////////////////////////////////////////////////////
		/// Member Variables.
		////////////////////////////////////////////////////////////
		/// <summary> 初回起動フラグ </summary>
		private bool		m_first_boot;
		/// <summary> ユーザーID </summary>
		private long		m_user_id;
		/// <summary> ユーザーハッシュ </summary>
		private string		m_user_hash;
		/// <summary> オーディオ音量</summary>
		private AudioVolume m_audio_volume;
		/// <summary> 言語 </summary>
		private int			m_language;
		/// <summary> 最近傍スキップ不可 </summary>
		private bool		m_everytime_scenario_play;
		/// <summary> 最近傍カメラタイプ </summary>
		private int m_normalbattle_camera_type;

		/// <summary> 通知設定 </summary>
		private BitArray m_notification;

		/// <summary> 大冒険で読んだシナリオ </summary>
		/// stageName:situation:situation2?:situation3?
		private List<string> m_played_adv_scenarios;

		/// <summary> 年齢認証月 (西暦) </summary>
		private int m_age_verify_month;
		/// <summary> 年齢認証 月内index (0オリジン) </summary>
		private int m_age_verify_index;
		
		/// 前回の戦闘を全自動で行ったか(default:falseなのでゲーム初回時は手動モードが有効になる)
		private bool[] m_battle_auto_mode_default;
		
		/// <summary> ミール交換所でミール交換した回数 </summary>
		private int m_exchange_use_num;

		////////////////////////////////////////////////////////////
		/// Acceesor.
		////////////////////////////////////////////////////////////
		/// <summary> 初回起動フラグ</summary>
		public bool FirstBoot { get { return m_first_boot; } set { m_first_boot = value; } }
		/// <summary> ユーザーID </summary>
		public long UserId { get { return m_user_id; } set { m_user_id = value; } }
		/// <summary> ユーザーハッシュ</summary>
		public string UserHash { get { return m_user_hash; } set { m_user_hash = value; } }
		/// <summary> ユーザー認証がされているか</summary>
		public bool IsValidUser { get { return (UserId != 0 && !string.IsNullOrEmpty(UserHash)); } }

		/// <summary> オーディオ音量 BGM</summary>
		public float AudioVolumeBgm { get { return m_audio_volume.bgm; } set { m_audio_volume.bgm = value; } }
		/// <summary> オーディオ音量 SE</summary>
		public float AudioVolumeSe { get { return m_audio_volume.se; } set { m_audio_volume.se = value; } }
		/// <summary> オーディオ音量 V</summary>
		public float AudioVolumeVoice { get { return m_audio_volume.voice; } set { m_audio_volume.voice = value; } }

		/// <summary> ミール交換所でミール交換した回数 </summary>
		public int ExchangeUseNum { get { return m_exchange_use_num; } set { m_exchange_use_num = value; } }

		/// <summary> 言語</summary>
		public LocalizeInfo.Language Language { get { return (LocalizeInfo.Language)m_language; } set { m_language = (int)value; } }
		/// <summary> ストーリースキップ可</summary>
		public bool EveryTimeScenarioPlay { get { return m_everytime_scenario_play; } set { m_everytime_scenario_play = value; } }
		/// <summary> 最近傍カメラタイプ </summary>
		public int NormalBattleCameraType { get { return m_normalbattle_camera_type; } set { m_normalbattle_camera_type = value; } }

		/// <summary>
		/// 通知設定
		/// </summary>
		public BitArray Notification { get { return m_notification; } set { m_notification = value; } }

		/// <summary> 年齢認証月 (西暦) </summary>
		public int AgeVerifyMonth { get { return m_age_verify_month; } set { m_age_verify_month = value; } }
		/// <summary> 年齢認証 月内index (0オリジン) </summary>
		public int AgeVerifyIndex { get { return m_age_verify_index; } set { m_age_verify_index = value; } }

		////////////////////////////////////////////////////////////
		/// Method.
		////////////////////////////////////////////////////////////
		/// <summary>
		/// 大冒険でシナリオを読んでいるか
		/// </summary>
		public bool IsPlayedAdventureScenario(string stage_name, string situation_name)
		{
			// Uses the first row that contains stage_name followed by a colon; for example, row
			// "forest:intro:boss" with situation "boss" returns true, and situation "forest" also
			// matches because the stage field is part of the split.
			var row = m_played_adv_scenarios.FirstOrDefault (name => name.Contains (stage_name + ":"));
			if (row == null)
				return false;
			return row.Split (':').Contains (situation_name);
		}

		/// <summary>
		/// 大冒険で読んだストーリーをマーキング
		/// </summary>
		public void AddPlayedAdventureScenario(string stage_name, string situation_name)
		{
			// Appends the situation to the stage's existing row, only once, or adds a new
			// "stage:situation" row; for example, adding "boss" to "forest:intro" gives
			// "forest:intro:boss".
			for (int i = 0; i < m_played_adv_scenarios.Count (); i++) 
			{
				if (m_played_adv_scenarios [i].Contains (stage_name + ":"))
				{
					if (!m_played_adv_scenarios [i].Split (':').Contains (situation_name))
					{
						m_played_adv_scenarios [i] += ":" + situation_name;
					}
					return;
				}
			}

			m_played_adv_scenarios.Add (stage_name + ":" + situation_name);
		}

		/// <summary>
		/// バトル種別ごとの前回手動かどうか
		/// </summary>
		public bool GetBattleAutoModeDefault(GameParameter.StageIdType stage_type)
		{
			// The index is the StageIdType value; init makes 10 slots, so values 0 to 9 are
			// accepted and any other throws IndexOutOfRangeException.
			return m_battle_auto_mode_default[(int)stage_type];
		}

		/// <summary>
		/// バトル種別ごとの前回手動かどうか
		/// </summary>
		public void SetBattleAutoModeDefault(GameParameter.StageIdType stage_type, bool auto_mode)
		{
			m_battle_auto_mode_default[(int)stage_type] = auto_mode;
		}


		/// <summary>
		/// 初期化。
		/// </summary>
		private void init()
		{
			// 初回起動
			FirstBoot = true;

			UserId = 0;
			UserHash = string.Empty;

			// オーディオボリューム
			m_audio_volume = AudioVolume.Init();
			// 言語
			m_language = (int)LocalizeInfo.GetLanguage();

			// シナリオスキップ
			m_everytime_scenario_play = true;
			// 通知は最初は全てOn
			m_notification = new BitArray((int)NotificationType.Size);
			m_notification.SetAll(true);

			// 初回は未読が有り得る
			m_played_adv_scenarios = m_played_adv_scenarios ?? new List<string>();

			m_normalbattle_camera_type = 0;
			m_age_verify_month = 0;
			m_age_verify_index = 0;
			m_battle_auto_mode_default = new bool[10];

			// ミール交換を使用した回数
			m_exchange_use_num = 0;
		}

		/// <summary>
		/// ファイルからのロード
		/// </summary>
		private void load()
		{
			// Reads the whole option file; most TryGet calls below pass the field's current value
			// as the default, so keys absent from the file leave init's values in place.
			string jsonstr  = FileIO.ReadFileString(OPTION_FILENAME);
			JSONObject root = JSONObject.Parse(jsonstr);
			// An empty or cut-off file reads as no file: every value keeps what init set.
			if (root == null)
			{
				return;
			}

			root.TryGetBoolean("FirstBoot", out m_first_boot, m_first_boot);

			root.TryGetLong("UserId", out m_user_id, m_user_id);
			root.TryGetString("UserHash", out m_user_hash, m_user_hash);

			// オーディオボリューム
			root.TryGetFloat("AudioVolumeBgm", out m_audio_volume.bgm, m_audio_volume.bgm);
			root.TryGetFloat("AudioVolumeSe", out m_audio_volume.se, m_audio_volume.se);
			root.TryGetFloat("AudioVolumeVoice", out m_audio_volume.voice, m_audio_volume.voice);

			root.TryGetInt("Language", out m_language, m_language);

			// シナリオスキップ
			root.TryGetBoolean("EveryTimeScenarioPlay", out m_everytime_scenario_play, m_everytime_scenario_play);

			// 最近傍カメラタイプ
			root.TryGetInt("NormalBattleCameraType", out m_normalbattle_camera_type);

			// 通知
			JSONObject notification_json = null;
			// A missing Notification object keeps init's all-on bits; inside it, each switch is
			// looked up by enum name, and an absent name reads as on.
			root.TryGetObject("Notification", out notification_json, null);
			if (notification_json != null)
			{
				for (int i = 0; i < (int)NotificationType.Size; ++i)
				{
					bool is_on = true;
					notification_json.TryGetBoolean(((NotificationType)i).ToString(), out is_on, true);
					m_notification[i] = is_on;
				}
			}

			// 未読ストーリー
			JSONArray scenario_array = new JSONArray();
			// Saved rows are appended, in file order, to the list that init prepared, each as one
			// colon-joined stage string.
			root.TryGetArray("PlayedAdventureScenario", out scenario_array, scenario_array);
			foreach (JSONValue val in scenario_array)
			{
				m_played_adv_scenarios.Add(val.Str);
			}

			// 年齢認証
			root.TryGetInt("AgeVerifyMonth", out m_age_verify_month, 0);
			root.TryGetInt("AgeVerifyIndex", out m_age_verify_index, 0);
			
			// バトル前回モード
			JSONArray autoDefaultArray = new JSONArray();
			// Entries are copied by position into the 10-slot array that init set up.
			root.TryGetArray("AutoModeDefault", out autoDefaultArray, autoDefaultArray);
			for (int i = 0; i < autoDefaultArray.Length; ++i)
			{
				m_battle_auto_mode_default[i] = autoDefaultArray[i].Boolean;
			}

			// ミール交換所での交換回数
			root.TryGetInt("ExchangeUseNum", out m_exchange_use_num, m_exchange_use_num);
		}

		/// <summary>
		/// ファイルへのセーブ
		/// </summary>
		private void save()
		{
			// Builds a fresh JSON object from every field and overwrites the file; numbers go in
			// as doubles, and the key names must match the ones load reads.
			JSONObject data = new JSONObject();

			data.Add("FirstBoot", FirstBoot);

			data.Add("UserId", (double)UserId);
			data.Add("UserHash", UserHash);

			data.Add("AudioVolumeBgm", (double)m_audio_volume.bgm);
			data.Add("AudioVolumeSe", (double)m_audio_volume.se);
			data.Add("AudioVolumeVoice", (double)m_audio_volume.voice);

			data.Add("Language", (double)m_language);
			data.Add("EveryTimeScenarioPlay", m_everytime_scenario_play);
			data.Add("NormalBattleCameraType", m_normalbattle_camera_type);
		
			JSONObject notification_json = new JSONObject();
			// Writes one boolean per NotificationType name, matching the lookup in load.
			for (int i = 0; i < (int)NotificationType.Size; ++i) {
				notification_json.Add(((NotificationType)i).ToString(), m_notification[i]);
			}
			data.Add("Notification", notification_json);

			JSONArray scenario_array = new JSONArray();
			data.TryGetArray("PlayedAdventureScenario", out scenario_array, scenario_array);
			foreach (var st in m_played_adv_scenarios)
			{
				scenario_array.Add(st);
			}
			data.Add("PlayedAdventureScenario", scenario_array);

			data.Add("AgeVerifyMonth", (double)m_age_verify_month);
			data.Add("AgeVerifyIndex", (double)m_age_verify_index);

			// バトル前回モード
			JSONArray autoDefaultArray = new JSONArray();
			data.TryGetArray("AutoModeDefault", out autoDefaultArray, autoDefaultArray);
			for(int i = 0; i < m_battle_auto_mode_default.Length; ++i)
			{
				autoDefaultArray.Add(m_battle_auto_mode_default[i]);
			}
			data.Add("AutoModeDefault", autoDefaultArray);

			// ミール交換所での交換回数
			data.Add("ExchangeUseNum", m_exchange_use_num);

			// Each save writes out the full key set, not just the values that changed.
			FileIO.WriteFileString(OPTION_FILENAME, data.ToString());
		}
		

		/// <summary>
		/// Lazy creation runs the constructor, which reads the file and applies the audio volumes,
		/// on first access.
		/// </summary>
		public static SaveData GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new SaveData();
			}
			return s_instance;
		}

		public static void Save()
		{
			GetInstance().save();
		}

		/// <summary>
		/// Order matters: init runs first so load has a list to append to and defaults to fall back
		/// on, and Apply runs last so the loaded volumes, not the defaults, reach AudioManager.
		/// </summary>
		public SaveData()
		{
			init();
			if (FileIO.IsExistFile(OPTION_FILENAME)) {
				load();
			}
			m_audio_volume.Apply();
		}
	}
}
