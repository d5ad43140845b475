namespace Dalmeria.Arrow.Utility.Json.Extension
{
	/// <summary>
	/// 傭兵を戻した時に受け取った報酬
	/// </summary>
	public class MercenaryReward
	{
		/// <summary>派遣時間による報酬</summary>
		public int TimeReward { get; set; }
		/// <summary>雇用された回数による報酬</summary>
		public int EmployReward { get; set; }
		/// <summary>レイドで雇用された回数による報酬</summary>
		public int EmployRaidReward { get; set; }
	}
}
