namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルドへの参加受付設定 (the server's joinKind)
	/// </summary>
	public enum GuildJoinType
	{
		/// <summary>未設定</summary>
		UNKNOWN = 0,
		/// <summary>誰でも参加可</summary>
		OPEN = 1,
		/// <summary>申請して許可を待つ</summary>
		REQUEST = 2,
		/// <summary>受付停止</summary>
		CLOSE = 3,
	}
}
