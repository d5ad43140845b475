namespace Dalmeria.Arrow.Menu.Quest
{
	/// <summary>
	/// Tab of the quest map; the value is the slot of its status data, and value + 1 is quest/status's kind.
	/// </summary>
	public enum MenuQuestMode
	{
		NORMAL,
		ELITE,
	}
}
