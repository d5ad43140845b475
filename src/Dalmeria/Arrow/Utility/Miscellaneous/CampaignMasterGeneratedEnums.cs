namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	/// <summary>
	/// Values of the campaign master's columns.
	/// </summary>
	public class CampaignMasterGeneratedEnums
	{
		/// <summary>
		/// StageType of a story-only stage (no battle, no skip).
		/// </summary>
		public enum ADVTYPE
		{
			ADV = 0,
		}

		/// <summary>
		/// StageType of a battle stage; it closes a group of stages.
		/// </summary>
		public enum STAGETYPE
		{
			STAGE_NORMAL = 1,
		}

		/// <summary>
		/// A wave's Boss value.
		/// </summary>
		public enum BOSSTYPE
		{
			BOSS = 1,
		}
	}
}
