namespace Dalmeria.Arrow.Utility.Residence
{
	/// <summary>
	/// A part that ResidentManager keeps for the whole run: OnAwake once when the manager starts,
	/// then OnUpdate every frame.
	/// </summary>
	public interface IResident
	{
		void OnAwake();
		void OnUpdate();
	}
}
