namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルド未所属画面のタブ (the order of MenuGuildNotAffiliationTop's tab buttons)
	/// </summary>
	public enum TabType
	{
		/// <summary>参加</summary>
		JOIN = 0,
		/// <summary>設立</summary>
		ESTABLISHMENT = 1,
		/// <summary>検索</summary>
		SEARCH = 2,
		/// <summary>申請中のギルド</summary>
		REQ_GUILD = 3,
	}
}
