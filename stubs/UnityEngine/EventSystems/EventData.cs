// Part of the engine stand-in (stubs/UnityEngine): pointer event data and handler interfaces.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public abstract class AbstractEventData
	{
		/// <summary>Clears the "used" mark; the stand-in keeps none, so there is nothing to clear.</summary>
		public virtual void Reset()
		{
		}
	}

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	/// <summary>Pointer position and movement, as a touch would give them.</summary>
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
	}

	/// <summary>One object hit by EventSystem.RaycastAll.</summary>
	public struct RaycastResult
	{
		public GameObject gameObject;
		public int depth;
	}
}
