using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;

/// <summary>
/// The player's state as the server last reported it. Resident: ResidentManager adds it; each reply's common
/// data is applied through UpdateInfo.
/// </summary>
public class GameParameter : MonoBehaviour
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
		/// <summary>VIPレベル</summary>
		public int VipLevel;
		/// <summary>チーム経験値の累計</summary>
		public int TeamExpTotal;
		public int SpecialShopKind;
		public int SpecialShopEffectFlag;
		/// <summary>月額パックの購入数</summary>
		public int Monthly;
		public int EffectKind;

		/// <summary>ジェム (paid and free)</summary>
		public int Gem
		{
			get { return BuyGem + FreeGem; }
		}

		public bool GetBadge(BadgeKind kind)
		{
			return m_badges[(int)kind];
		}

		public void SetBadge(BadgeKind kind, bool on)
		{
			m_badges[(int)kind] = on;
		}
	}

	private static GameParameter s_instance = null;

	private AccountInfoType m_account_info = new AccountInfoType();
	private UserInfoType m_user_info = new UserInfoType();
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
	}
}
