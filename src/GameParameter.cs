using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Network;

/// <summary>
/// The player's state as the server last reported it. Resident: ResidentManager adds it; each reply's common
/// data is applied through UpdateInfo.
/// </summary>
public partial class GameParameter : MonoBehaviour
{
	/// <summary>
	/// Kind of stage; the value is also an index of the per-kind save data (fewer than ten kinds).
	/// </summary>
	public enum StageIdType
	{
		ELITE,
		DUNGEON1,
		DUNGEON2,
		CAVE,
		CRUSADE,
		NORMAL,
	}

	/// <summary>
	/// Bonus of an up-event campaign (a field of the common data's upEvents entries).
	/// </summary>
	public enum UpEventCampaignType
	{
		NONE,
		MONEY,
		ITEM,
		SKIP_BONUS_ITEM,
		SOUL_STONE,
		GEM,
	}

	private List<ApiArrowCommonReceive.JSONDataUpEvents> m_up_events = new List<ApiArrowCommonReceive.JSONDataUpEvents>();

	/// <summary>
	/// Kind of stage of a quest id by its first digit (mode * 100000 + ...): 2 elite, 4 and 5 the challenge
	/// dungeons, any other NORMAL.
	/// </summary>
	public static StageIdType GetStageIdType(long quest_id)
	{
		switch (quest_id / 100000)
		{
			case 2: return StageIdType.ELITE;
			case 4: return StageIdType.DUNGEON1;
			case 5: return StageIdType.DUNGEON2;
		}
		return StageIdType.NORMAL;
	}

	/// <summary>
	/// True while an up-event of that kind of stage doubles the given bonus (its field is set and now is
	/// within from..to).
	/// </summary>
	public bool IsCampaign2x(StageIdType stage_type, UpEventCampaignType campaign_type)
	{
		long now = Dalmeria.Arrow.Utility.Miscellaneous.TimeHelper.GetNowUnixTime();
		foreach (ApiArrowCommonReceive.JSONDataUpEvents up in m_up_events)
		{
			if (up.kind != (int)stage_type || now < up.from || up.to <= now)
			{
				continue;
			}
			int value = 0;
			switch (campaign_type)
			{
				case UpEventCampaignType.MONEY: value = up.money; break;
				case UpEventCampaignType.ITEM: value = up.item; break;
				case UpEventCampaignType.SKIP_BONUS_ITEM: value = up.skipBonusItem; break;
				case UpEventCampaignType.SOUL_STONE: value = up.soulStone; break;
				case UpEventCampaignType.GEM: value = up.gem; break;
			}
			if (0 != value)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The largest multiplier an up-event of that kind of stage gives the bonus now (its field's value), 1 when none.
	/// </summary>
	public int GetCampaignScale(StageIdType stage_type, UpEventCampaignType campaign_type)
	{
		long now = Dalmeria.Arrow.Utility.Miscellaneous.TimeHelper.GetNowUnixTime();
		int scale = 1;
		foreach (ApiArrowCommonReceive.JSONDataUpEvents up in m_up_events)
		{
			if (up.kind != (int)stage_type || now < up.from || up.to <= now)
			{
				continue;
			}
			int value = 0;
			switch (campaign_type)
			{
				case UpEventCampaignType.MONEY: value = up.money; break;
				case UpEventCampaignType.ITEM: value = up.item; break;
				case UpEventCampaignType.SKIP_BONUS_ITEM: value = up.skipBonusItem; break;
				case UpEventCampaignType.SOUL_STONE: value = up.soulStone; break;
				case UpEventCampaignType.GEM: value = up.gem; break;
			}
			if (scale < value)
			{
				scale = value;
			}
		}
		return scale;
	}

	/// <summary>
	/// The account the requests are sent as.
	/// </summary>
	public class AccountInfoType
	{
		/// <summary>ユーザーID</summary>
		public long UserId;
		/// <summary>ワールドID</summary>
		public int WorldId;
	}

	/// <summary>
	/// The user's status.
	/// </summary>
	public class UserInfoType
	{
		/// <summary>
		/// Menu badges, in the order of the common data's badge fields.
		/// </summary>
		public enum BadgeKind
		{
			SignIn,
			Sale,
			Events,
			Arena,
			Chest,
			Cave,
			Mailbox,
			Quest,
			Daily,
			Chat,
			Size
		}

		private bool[] m_badges = new bool[(int)BadgeKind.Size];

		/// <summary>スタミナ</summary>
		public int Stamina;
		/// <summary>前回のスタミナ (the value before the last update)</summary>
		public int PrevStamina;
		/// <summary>ゴールド</summary>
		public int Money;
		public int MoneyArena;
		public int MoneyGuild;
		public int MoneyCrusade;
		public int MoneyGrandArena;
		/// <summary>有償ジェム</summary>
		public int BuyGem;
		/// <summary>無償ジェム</summary>
		public int FreeGem;
		/// <summary>VIP経験値の累計</summary>
		public int VipExpTotal;
		/// <summary>チーム経験値の累計</summary>
		public int TeamExpTotal;
		/// <summary>レベルアップ演出を見せた時のチームレベル</summary>
		public int TeamLevelPrevious;
		/// <summary>チーム名</summary>
		public string Nickname = string.Empty;
		/// <summary>アバター (icon id)</summary>
		public int Avatar;
		/// <summary>使えるアバター枠</summary>
		public List<int> AvailableAvatarFrame = new List<int>();
		/// <summary>スキルポイント</summary>
		public int SkillPoint;
		public int SkillPointMax;
		public int SkillPointTerm;
		public int SkillPointRecoveryTime;
		public int SkillPointBuyNum;
		/// <summary>所持ユニット (unit id → unit)</summary>
		public Dictionary<int, UnitType> Units = new Dictionary<int, UnitType>();
		/// <summary>所持アイテム (item id → item)</summary>
		public Dictionary<int, ItemType> Items = new Dictionary<int, ItemType>();
		public int SpecialShopKind;
		public int SpecialShopEffectFlag;
		/// <summary>月額パックの購入数</summary>
		public int Monthly;
		public int EffectKind;
		/// <summary>チュートリアル通過記録 (ユーザー情報の tutorial; null = まだ届いていない)</summary>
		public ApiArrowUserInfoReceive.JSONDataTutorial Tutorial;
		/// <summary>イベントガチャが引けるか (ユーザー情報の eventChestEnable, 0 = 終了)</summary>
		public int EventChestEnable;

		/// <summary>ジェム (paid and free)</summary>
		public int Gem
		{
			get { return BuyGem + FreeGem; }
		}

		/// <summary>
		/// チームレベル: the highest level of the master data's user_level whose total exp TeamExpTotal reaches (1 without it).
		/// </summary>
		public int TeamLevel
		{
			get
			{
				int level = 1;
				SortedDictionary<int, GameConstParameter.UserLevelType> table = GameConstParameter.GetInstance().UserLevel;
				if (null != table)
				{
					foreach (GameConstParameter.UserLevelType row in table.Values)
					{
						if (row.Exp <= TeamExpTotal && level < row.Level)
						{
							level = row.Level;
						}
					}
				}
				return level;
			}
		}

		/// <summary>
		/// Exp gained inside the current team level.
		/// </summary>
		public int TeamExp
		{
			get
			{
				SortedDictionary<int, GameConstParameter.UserLevelType> table = GameConstParameter.GetInstance().UserLevel;
				GameConstParameter.UserLevelType row;
				if (null != table && table.TryGetValue(TeamLevel, out row))
				{
					return TeamExpTotal - row.Exp;
				}
				return TeamExpTotal;
			}
		}

		/// <summary>スタミナ上限: 60 at level 1, then level + 60.</summary>
		public int StaminaMax
		{
			get
			{
				int level = TeamLevel;
				return level + ((2 <= level) ? 60 : 59);
			}
		}

		/// <summary>
		/// VIPレベル: the highest vip_data row whose point VipExpTotal reaches (0 without it).
		/// </summary>
		public int VipLevel
		{
			get
			{
				int level = 0;
				SortedDictionary<int, GameConstParameter.VipDataType> table = GameConstParameter.GetInstance().VipData;
				if (null != table)
				{
					foreach (GameConstParameter.VipDataType row in table.Values)
					{
						if (row.Point <= VipExpTotal && level < row.Vip)
						{
							level = row.Vip;
						}
					}
				}
				return level;
			}
		}

		public bool GetBadge(BadgeKind kind)
		{
			return m_badges[(int)kind];
		}

		public void SetBadge(BadgeKind kind, bool on)
		{
			m_badges[(int)kind] = on;
		}

		/// <summary>
		/// A unit the user owns.
		/// </summary>
		public class UnitType
		{
			public int Level;
			public int Exp;
			public int EvolveLv;
			public int PromoteLv;
			public int BattlePower;
			/// <summary>装備 (item ids by slot, 0: none)</summary>
			public int[] Equip = new int[0];
			public int[] GrownParams = new int[0];
			public int[] SkillLv = new int[0];

			/// <summary>
			/// A new unit as it is first unlocked: level 1, six empty equip slots, five skills.
			/// </summary>
			public static UnitType identity
			{
				get { return new UnitType { Level = 1, EvolveLv = 1, Equip = new int[6], SkillLv = new int[5] }; }
			}
		}

		/// <summary>
		/// An item the user owns.
		/// </summary>
		public class ItemType
		{
			public int Num;
		}
	}

	/// <summary>
	/// The quest being played and the states the quest screens pass on to the battle and back.
	/// </summary>
	public class QuestInfoType
	{
		/// <summary>
		/// How the quest is played (the values of PlayMode; story normal is quest kind 1, elite 2).
		/// </summary>
		public enum PlayModeType
		{
			ST_NORMAL = 1,
			EX_NORMAL,
			EX_ELITE,
			CERTAIN_PERIOD_M,
			CERTAIN_PERIOD_H,
		}

		/// <summary>クエストID (battle id sent to battle/start)</summary>
		public long QuestId;
		/// <summary>GameConstParameter.GameModeType / PlayModeType value</summary>
		public int PlayMode = (int)PlayModeType.ST_NORMAL;
		/// <summary>出撃ユニット</summary>
		public List<int> UnitsId = new List<int>();
		/// <summary>助っ人候補 (the server's list when the quest was chosen)</summary>
		public List<ApiArrowCommonReceive.JSONDataEmployUnits> EmployUnits = new List<ApiArrowCommonReceive.JSONDataEmployUnits>();
		/// <summary>バトルから戻ってきたか</summary>
		public bool IsReturnedBattle;
		/// <summary>ギルド画面で最初に取得したギルドステータス (バトルから戻った時に使う)</summary>
		public Dalmeria.Arrow.Menu.Guild.GuildStatus GuildStatus;
		/// <summary>ギルドレイドで雇える傭兵 (raid/area の返信から)</summary>
		public Dalmeria.Arrow.Menu.Guild.MercenaryInfo[] MerInfo;
		/// <summary>ギルドレイドのエリア状況 (raid/area の返信)</summary>
		public ApiArrowRaidAreaReceive.JSONData RaidArea;
		/// <summary>挑戦中のレイドエリア</summary>
		public ApiArrowRaidAreaReceive.JSONDataAreas RaidAreaSelect;
		/// <summary>挑戦中エリアのステージ状況 (raid/stage の返信)</summary>
		public Dalmeria.Arrow.Utility.Json.ApiArrowRaidStageReceive.JSONData RaidStageData;
		/// <summary>レイドバトル前のギルドコイン</summary>
		public int BeforeMoneyGuild;
		/// <summary>チャットのデュエルで送る battle/start (chat) の内容</summary>
		public ApiArrowChatBattleStartSend.JSONData ChatStartSend;
		/// <summary>レイドエリアごとの画像のアセット (エリア番号で引く; Menu/GuildRaid/Assets/RaidArea00..)</summary>
		public List<GameObject> GetRaidAssetBundleData
		{
			get
			{
				while (m_raid_asset_bundle_data.Count < 10)
				{
					m_raid_asset_bundle_data.Add(Resources.Load("Menu/GuildRaid/Assets/RaidArea" + m_raid_asset_bundle_data.Count.ToString("D2")) as GameObject);
				}
				return m_raid_asset_bundle_data;
			}
		}
		private List<GameObject> m_raid_asset_bundle_data = new List<GameObject>();
		/// <summary>リトライか</summary>
		public bool IsRetry;
		/// <summary>スキップチケット数</summary>
		public int SkipTicketNum;
		/// <summary>battle/start の返信</summary>
		public ApiArrowBattleStartReceive.JSONData BattleStartData;
		/// <summary>quest/status (kind 1) の返信</summary>
		public ApiArrowQuestStatusReceive.JSONData QuestNormalAreaData;
		/// <summary>quest/status (kind 2) の返信</summary>
		public ApiArrowQuestStatusReceive.JSONData QuestEliteAreaData;
		/// <summary>選択中ステージの状態 (星、挑戦回数、シナリオ)</summary>
		public ApiArrowQuestStatusReceive.JSONDataAreasStages NowStageData;
		/// <summary>クエストマップで最後に開いたエリア</summary>
		public int LastQuestNormalAreaIndex;
		public int LastQuestEliteAreaIndex;
		/// <summary>選択中ステージが最新ステージか</summary>
		public bool IsTopStage;
		/// <summary>洞窟攻略戦の結果 (cave/offense/end の返信)</summary>
		public ApiArrowCaveOffenseEndReceive.JSONData CaveOffenseResult;
		/// <summary>発掘の状態 (cave/status の返信) と、それを受けた時刻 (epoch 秒)</summary>
		public ApiArrowCaveStatusReceive.JSONData CaveStatus;
		public long CaveStatusSetTime;
		/// <summary>発掘の防衛状態 (cave/defenseStatus の返信)</summary>
		public ApiArrowCaveDefenseStatusReceive.JSONData CaveDefenseStatus;
		/// <summary>襲撃先の候補 (cave/offenseSearch の返信)</summary>
		public ApiArrowCaveOffenseSearchReceive.JSONData CaveOffenseSearch;
		/// <summary>遠征の状態 (crusade/status の返信)</summary>
		public ApiArrowCrusadeStatusReceive.JSONData CrusadeStatus;
		/// <summary>グランドアリーナの状態 (grandArena/status の返信)</summary>
		public ApiArrowGrandArenaStatusReceive.JSONData GrandArenaStatus;
		/// <summary>アリーナの状態 (arena/status の返信; 結果画面の戦闘前の順位)</summary>
		public ApiArrowArenaStatusReceive.JSONData ArenaStatus;
		/// <summary>グランドアリーナで選んだ相手 (GrandArenaStatus.arenaEnemies の添字)</summary>
		public int GrandArenaEnemyUserIndex;
		/// <summary>チャット対戦の相手の名前、チーム戦闘力、ユニットのアイコン</summary>
		public string ChatEnemyUserName = string.Empty;
		public int ChatEnemyTeamPower;
		public List<IconInfo> EnemyIconInfo = new List<IconInfo>();

		/// <summary>
		/// A unit icon of the other team (icon id and level).
		/// </summary>
		public class IconInfo
		{
			public int icon_id;
			public int level;
		}
	}

	/// <summary>
	/// The units a battle was started with (battle/start's request).
	/// </summary>
	public class BattleStartUnitType
	{
		public long BattleId;
		public List<int> UnitIds;

		public BattleStartUnitType(ApiArrowBattleStartSend.JSONData send)
		{
			BattleId = send.battleId;
			UnitIds = send.units.Select(x => x.id).ToList();
		}
	}

	private static GameParameter s_instance = null;

	private AccountInfoType m_account_info = new AccountInfoType();
	private UserInfoType m_user_info = new UserInfoType();
	private QuestInfoType m_quest_info = new QuestInfoType();
	private List<ApiArrowCommonReceive.JSONDataEmployUnits> m_employ_units = new List<ApiArrowCommonReceive.JSONDataEmployUnits>();

	/// <summary>アカウント情報</summary>
	public AccountInfoType AccountInfo
	{
		get { return m_account_info; }
	}

	/// <summary>ユーザー情報</summary>
	public UserInfoType UserInfo
	{
		get { return m_user_info; }
	}

	/// <summary>クエスト情報</summary>
	public QuestInfoType QuestInfo
	{
		get { return m_quest_info; }
	}

	/// <summary>
	/// The units of the last battle/start.
	/// </summary>
	public BattleStartUnitType BattleStartUnitData
	{
		get; set;
	}

	/// <summary>
	/// Highest team level the server lets users reach (login/check's levelCap).
	/// </summary>
	public int UserLevelCap
	{
		get; set;
	}

	/// <summary>
	/// Units that can be hired as helpers, as the server last listed them.
	/// </summary>
	public List<ApiArrowCommonReceive.JSONDataEmployUnits> EmployUnits
	{
		get { return m_employ_units; }
	}

	/// <summary>
	/// Window the Home scene opens when it starts ("Home/&lt;window&gt;" jumps set it).
	/// </summary>
	public string OpenHomeWindow
	{
		get; set;
	}

	/// <summary>
	/// The resident instance; made on its own object when ResidentManager has not added one.
	/// </summary>
	public static GameParameter GetInstance()
	{
		if (null == s_instance)
		{
			GameObject obj = new GameObject("_GameParameter");
			DontDestroyOnLoad(obj);
			s_instance = obj.AddComponent<GameParameter>();
		}
		return s_instance;
	}

	private void Awake()
	{
		s_instance = this;
	}

	private void OnDestroy()
	{
		if (this == s_instance)
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// Applies the common data of a reply. common is null when the reply had none (or it could not be read):
	/// nothing changes then.
	/// </summary>
	public void UpdateInfo(HTTPConnection connection, ApiArrowCommonReceive.JSONData common)
	{
		if (null == common)
		{
			return;
		}
		UserInfoType info = m_user_info;
		if (null != common.stamina)
		{
			info.PrevStamina = info.Stamina;
			info.Stamina = common.stamina.num;
		}
		info.Money = common.money;
		info.MoneyArena = common.moneyArena;
		info.MoneyGuild = common.moneyGuild;
		info.MoneyCrusade = common.moneyCrusade;
		info.MoneyGrandArena = common.moneyGroundArena;
		info.BuyGem = common.buyGem;
		info.FreeGem = common.freeGem;
		info.VipExpTotal = common.vipPoint;
		info.TeamExpTotal = common.userExp;
		info.Monthly = common.monthly;
		info.EffectKind = common.effectKind;
		if (null != common.specialShop)
		{
			info.SpecialShopKind = common.specialShop.shopKind;
			info.SpecialShopEffectFlag = common.specialShop.effectFlag;
		}
		if (null != common.badge)
		{
			ApiArrowCommonReceive.JSONDataBadge badge = common.badge;
			int[] values = { badge.signIn, badge.sale, badge.events, badge.arena, badge.chest, badge.cave, badge.mailbox, badge.quest, badge.daily, badge.chat };
			for (int i = 0; i < values.Length; i++)
			{
				info.SetBadge((UserInfoType.BadgeKind)i, 0 != values[i]);
			}
		}
		m_employ_units = common.employUnits;
		Banners = common.banners;
		if (null != common.upEvents)
		{
			m_up_events = common.upEvents;
		}
	}

	/// <summary>
	/// Applies a reply of user/info: status, units, items, skill points, frames and tutorial progress.
	/// </summary>
	public void UpdateUserInfo(ApiArrowUserInfoReceive.JSONData data)
	{
		UserInfoType info = m_user_info;
		info.Nickname = data.name ?? string.Empty;
		info.Money = data.money;
		info.MoneyArena = data.moneyArena;
		info.MoneyGuild = data.moneyGuild;
		info.MoneyCrusade = data.moneyCrusade;
		info.MoneyGrandArena = data.moneyGroundArena;
		info.BuyGem = data.buyGem;
		info.FreeGem = data.freeGem;
		info.PrevStamina = info.Stamina;
		info.Stamina = data.stamina;
		info.TeamExpTotal = data.exp;
		info.VipExpTotal = data.vipPoint;
		info.Avatar = data.avatar;
		info.Items = new Dictionary<int, UserInfoType.ItemType>();
		foreach (ApiArrowUserInfoReceive.JSONDataItems item in data.items.Where(x => null != x))
		{
			info.Items[item.id] = new UserInfoType.ItemType { Num = item.num };
		}
		info.Units = new Dictionary<int, UserInfoType.UnitType>();
		foreach (ApiArrowUserInfoReceive.JSONDataUnits unit in data.units.Where(x => null != x))
		{
			info.Units[unit.id] = new UserInfoType.UnitType
			{
				Level = unit.level,
				Exp = unit.exp,
				EvolveLv = unit.evolveLv,
				PromoteLv = unit.promoteLv,
				BattlePower = unit.battlePower,
				Equip = unit.equip.ToArray(),
				GrownParams = unit.grownParams.ToArray(),
				SkillLv = unit.skillLv.ToArray(),
			};
		}
		if (null != data.skill)
		{
			info.SkillPoint = data.skill.point;
			info.SkillPointMax = data.skill.max;
			info.SkillPointTerm = data.skill.term;
			info.SkillPointRecoveryTime = data.skill.recoveryTime;
			info.SkillPointBuyNum = data.skill.buyNum;
		}
		info.AvailableAvatarFrame = new List<int>(data.frame);
		info.Tutorial = data.tutorial;
		info.EventChestEnable = data.eventChestEnable;
	}

	/// <summary>
	/// Changes the held count of an item by num (negative: used, sold or spent); an item not held yet is added.
	/// </summary>
	public void AddItem(int id, int num)
	{
		UserInfoType.ItemType item;
		if (!m_user_info.Items.TryGetValue(id, out item))
		{
			item = new UserInfoType.ItemType();
			m_user_info.Items.Add(id, item);
		}
		item.Num += num;
	}

	/// <summary>
	/// Place of the kind digit in a unit id (kind * ID_DIGIT_SECTION + number; see GetUnitKind).
	/// </summary>
	public const int ID_DIGIT_SECTION = 10000000;

	/// <summary>
	/// A unit's icon (and unit data) id: the unit id's kind (digits 8-) and unit number (last three digits,
	/// moved to digits 3-5), with its grade (digits 6-7) and rank (last two digits): unit 10000345 at rank 2
	/// grade 1 gives 10134502.
	/// </summary>
	public static int GetUnitIconID(int unit_id, int rank = 0, int grade = 0)
	{
		int base_id = unit_id / 10000000 * 10000000 + unit_id % 1000 * 100;
		return base_id + grade * 100000 + rank;
	}

	/// <summary>
	/// An avatar icon id: a unit's icon whose grade digits hold the frame.
	/// </summary>
	public static int GetAvatarIconID(int unit_icon_id, int frame_id)
	{
		return GetAvatarIconUnitId(unit_icon_id) + frame_id * 100000;
	}

	/// <summary>
	/// The unit icon of an avatar icon id (frame digits cleared).
	/// </summary>
	public static int GetAvatarIconUnitId(int avatar_icon_id)
	{
		return avatar_icon_id - GetAvatarIconFrameId(avatar_icon_id) * 100000;
	}

	/// <summary>
	/// The frame of an avatar icon id.
	/// </summary>
	public static int GetAvatarIconFrameId(int avatar_icon_id)
	{
		return avatar_icon_id / 100000 % 100;
	}

	/// <summary>
	/// The key of the master data's unit_equip row for a unit at a promote level (-1 without one).
	/// </summary>
	public static int GetUnitEquipID(int unit_id, int promote_lv)
	{
		var table = GameConstParameter.GetInstance().UnitEquip;
		if (null != table)
		{
			foreach (var pair in table)
			{
				if (pair.Value.UnitId == unit_id && pair.Value.PromoteLv == promote_lv)
				{
					return pair.Key;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Applies a reply of unit/status to the units it names (other units keep their values).
	/// </summary>
	public void UpdateUnitStatus(ApiArrowUnitStatusReceive.JSONData data)
	{
		foreach (ApiArrowUnitStatusReceive.JSONDataUnits unit in data.units.Where(x => null != x))
		{
			UserInfoType.UnitType owned;
			if (!m_user_info.Units.TryGetValue(unit.unitId, out owned))
			{
				owned = new UserInfoType.UnitType();
				m_user_info.Units.Add(unit.unitId, owned);
			}
			owned.Level = unit.level;
			owned.EvolveLv = unit.evolveLv;
			owned.PromoteLv = unit.promoteLv;
			owned.BattlePower = unit.battlePower;
			owned.GrownParams = unit.grownParams.ToArray();
		}
	}

	/// <summary>
	/// Hands a part of parameter/get's reply to the master data (GameConstParameter merges it and caches it in cp.dat).
	/// </summary>
	public void UpdateMasterData(JSONBufferedObject data)
	{
		GameConstParameter.GetInstance().UpdateMasterData(data);
	}
}
