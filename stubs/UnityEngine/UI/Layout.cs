// Part of the engine stand-in (stubs/UnityEngine): scroll views, layout and canvas scaling as data (no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private RectTransform m_Content;
		private float m_HorizontalNormalizedPosition;
		private float m_VerticalNormalizedPosition;
		private Vector2 m_Velocity;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		/// <summary>Horizontal scroll position, 0 (left) to 1 (right).</summary>
		public float horizontalNormalizedPosition
		{
			get { return m_HorizontalNormalizedPosition; }
			set { m_HorizontalNormalizedPosition = value; }
		}

		/// <summary>Vertical scroll position, 0 (bottom) to 1 (top).</summary>
		public float verticalNormalizedPosition
		{
			get { return m_VerticalNormalizedPosition; }
			set { m_VerticalNormalizedPosition = value; }
		}

		/// <summary>Scrolling speed; nothing moves the content here, so it stays as set.</summary>
		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}
	}

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}
	}
}
