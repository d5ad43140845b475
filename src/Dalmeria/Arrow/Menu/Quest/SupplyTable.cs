namespace Dalmeria.Arrow.Menu.Quest
{
	/// <summary>
	/// Kinds of the supply tables a quest map row reads.
	/// </summary>
	public class SupplyTable
	{
		/// <summary>
		/// First digit of a stage id.
		/// </summary>
		public enum QuestType
		{
			CAMPAIGN1 = 1,
			EVENT = 3,
		}

		/// <summary>
		/// CampaignDataType.StageType of a stage with a battle.
		/// </summary>
		public enum StageType
		{
			BATTLE = 1,
		}
	}
}
