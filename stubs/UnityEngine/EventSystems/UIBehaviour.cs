// Part of the engine stand-in (stubs/UnityEngine): base class of the UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		/// <summary>True while the component is enabled and its object is active in the hierarchy.</summary>
		internal bool IsLive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}
}
