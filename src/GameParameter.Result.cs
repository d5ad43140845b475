using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Utility.Json;

/// <summary>
/// The result of the last battle, as the battle hands it to the result screens.
/// </summary>
public partial class GameParameter : MonoBehaviour
{
	/// <summary>
	/// What the win and lose screens show.
	/// </summary>
	public class ResultInfoType
	{
		/// <summary>出撃キャラの結果</summary>
		public class PlayerCharaType
		{
			public int id;
			public int level;
			/// <summary>与ダメージ</summary>
			public float gave_damage;
			/// <summary>生存していたか</summary>
			public bool active;
			/// <summary>助っ人か (経験値なし)</summary>
			public bool employ;
		}

		/// <summary>敵キャラの結果</summary>
		public class EnemyCharaType
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public float gave_damage;
		}

		/// <summary>獲得アイテム</summary>
		public class ItemType
		{
			public int id;
			public int num;
		}

		public BattleSystemManager.SystemType BattleType;
		public List<PlayerCharaType> PlyayerCharas = new List<PlayerCharaType>();
		public List<EnemyCharaType> EnemyCharas = new List<EnemyCharaType>();
		public List<ItemType> GetItems = new List<ItemType>();
		/// <summary>クリアランク (星の数)</summary>
		public int StarNum;
		/// <summary>キャラごとの獲得経験値</summary>
		public int HeroExp;
		public int TeamExp;
		public int Money;
		public int ArenaRank;
		public int ArenaBeforeRank;
		public int ArenaPastMaxRank;
		public int ArenaReward;
		public int ArenaBeforeReward;
		public int ArenaRankupReward;
		public int RaidEnemyHp;
		public int RaidEnemyHpMax;
		public int RaidBeforeEnemyHp;
		public bool IsRaidWin;
	}

	/// <summary>
	/// The opponent of a duel (arena or chat), as its replay summary shows it.
	/// </summary>
	public class DuelPlayerInfoType
	{
		public int avatarIcon;
		public string name;
		public int teamLevel;
		public int vipLevel;
	}

	private ResultInfoType m_result_info = new ResultInfoType();
	private DuelPlayerInfoType m_duel_player_info = new DuelPlayerInfoType();

	/// <summary>対戦相手</summary>
	public DuelPlayerInfoType DuelPlayerInfo
	{
		get { return m_duel_player_info; }
	}

	/// <summary>アリーナのリプレイ一覧 (null: 未取得)</summary>
	public ApiArrowArenaReplayListReceive.JSONData ArenaReplay { get; set; }

	/// <summary>グランドアリーナのリプレイ一覧 (null: 未取得)</summary>
	public ApiArrowGrandArenaReplayListReceive.JSONData GrandArenaReplay { get; set; }

	/// <summary>選んだリプレイ (一覧の添字)</summary>
	public int SelectReplayNum { get; set; }

	/// <summary>選んだウェーブ (グランドアリーナ)</summary>
	public int SelectWaveNum { get; set; }

	/// <summary>リザルト情報</summary>
	public ResultInfoType ResultInfo
	{
		get { return m_result_info; }
		set { m_result_info = value; }
	}

	/// <summary>
	/// The master data key of a unit at a rank: the unit id with its grade cleared and the rank as its last
	/// two digits.
	/// </summary>
	public static int GetUnitDataID(int unit_id, int rank)
	{
		return GetUnitIconID(unit_id, rank, 0);
	}

	/// <summary>
	/// The level table row of a unit at a level (key: the unit's level-up type * 1000 + level); a level
	/// past the table gives an empty row (Level 0).
	/// </summary>
	public static GameConstParameter.UnitLevelType GetUnitLevelType(int unit_id, int level)
	{
		GameConstParameter const_param = GameConstParameter.GetInstance();
		UserInfoType.UnitType unit;
		int rank = GetInstance().UserInfo.Units.TryGetValue(unit_id, out unit) ? unit.EvolveLv : 1;
		int data_id = GetUnitDataID(unit_id, rank);
		GameConstParameter.UnitLevelType row;
		if (!const_param.UnitData.ContainsKey(data_id) || !const_param.UnitLevel.TryGetValue(const_param.UnitData[data_id].LevelUpType * 1000 + level, out row))
		{
			return new GameConstParameter.UnitLevelType();
		}
		return row;
	}
}
