namespace Dalmeria.Arrow.Menu.Mail
{
	/// <summary>メールのタブ（サーバーの tab）</summary>
	public enum TAB_FLAG
	{
		NORMAL = 0,
		BONUS = 1,
	}

	/// <summary>既読フラグ（サーバーの read）</summary>
	public enum MAIL_READ_FLAG
	{
		UNREAD = 0,
		READ = 1,
	}

	/// <summary>保護フラグ（サーバーの protection）</summary>
	public enum PROTECT_FLAG
	{
		NOT_PROTECTED = 0,
		PROTECTED = 1,
	}

	/// <summary>定型文の種類（サーバーの fixedKind; NONE 以外はローカライズの定型文）</summary>
	public enum FIXED_KIND
	{
		NONE = 0,
	}
}
