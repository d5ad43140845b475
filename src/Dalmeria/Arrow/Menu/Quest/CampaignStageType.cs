namespace Dalmeria.Arrow.Menu.Quest
{
	/// <summary>
	/// Campaign stage type (CampaignDataType.StageType): a boss stage closes a row of the quest map.
	/// </summary>
	public enum CampaignStageType
	{
		ADV = 0,
		BOSS = 1,
	}
}
