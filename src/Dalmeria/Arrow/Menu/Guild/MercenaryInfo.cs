namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// 傭兵(貸し出しユニット)の情報
	/// </summary>
	public class MercenaryInfo
	{
		/// <summary>ユニットID</summary>
		public int UnitId { get; set; }
		/// <summary>ユニットレベル</summary>
		public int UnitLevel { get; set; }
		/// <summary>進化レベル</summary>
		public int UnitEvoLevel { get; set; }
		/// <summary>昇格レベル</summary>
		public int UnitPromoteLevel { get; set; }
		/// <summary>派遣中か</summary>
		public bool IsDispatched { get; set; }
	}
}
