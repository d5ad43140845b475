namespace Dalmeria.Arrow.Menu.Common
{
	/// <summary>
	/// メニュー共通の定義.
	/// </summary>
	public static class Manager
	{
		/// <summary>
		/// 出身国・地域.
		/// </summary>
		public static class BirthCountryArea
		{
			/// <summary>
			/// 国ID (ISO 3166-1 の数字コード, FlagIconBase の JAPAN = 392, USA = 840 と同じ).
			/// </summary>
			public enum Id
			{
				China	= 156,
				Japan	= 392,
				Usa		= 840,
			}
		}
	}
}
