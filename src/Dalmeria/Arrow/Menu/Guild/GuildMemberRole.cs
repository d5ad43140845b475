namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルド内の役職 (the server's role number)
	/// </summary>
	public enum GuildMemberRole
	{
		/// <summary>追放 (sent to expel a member)</summary>
		DISMISS = 0,
		/// <summary>団員</summary>
		MEMBER = 1,
		/// <summary>サブマスター</summary>
		SUB_MASTER = 2,
		/// <summary>ギルドマスター (2 以上がレイドの開放・リセットをできる)</summary>
		GUILD_MASTER = 3,
	}
}
