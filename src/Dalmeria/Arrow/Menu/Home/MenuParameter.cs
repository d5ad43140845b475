namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// Where each unit status sits in an item's stat arrays (ItemData's Bases and Options).
	/// </summary>
	public static class MenuParameter
	{
		/// <summary>
		/// Index into Bases: max HP, physical attack, psychokinesis attack, physical defense,
		/// psychokinesis defense, physical critical.
		/// </summary>
		public enum BaseStatus
		{
			HP = 0,
			PA = 1,
			PK = 2,
			DF = 3,
			PD = 4,
			CT = 5,
		}

		/// <summary>
		/// Index into Options: psychokinesis critical, cosmo (TP) recovery, cosmo saving.
		/// </summary>
		public enum Factor
		{
			CRIHIT = 0,
			TP_VICTORY = 7,
			TP_DAMAGED = 8,
		}
	}
}
