// Part of the engine stand-in (stubs/UnityEngine): the UI event system (current instance and a plain UI raycast).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_systems = new List<EventSystem>();

		/// <summary>Pixels a pointer must move before a drag starts.</summary>
		public int pixelDragThreshold = 10;

		/// <summary>The most recently enabled EventSystem that is still enabled.</summary>
		public static EventSystem current
		{
			get
			{
				s_systems.RemoveAll(x => x == null);
				return s_systems.Count > 0 ? s_systems[s_systems.Count - 1] : null;
			}
		}

		private void OnEnable()
		{
			s_systems.Add(this);
		}

		private void OnDisable()
		{
			s_systems.Remove(this);
		}

		/// <summary>
		/// Fills raycastResults with the active Graphics (raycastTarget on, no CanvasGroup above with
		/// blocksRaycasts off) whose rectangle holds eventData.position, front-most first. Rectangles
		/// are the RectTransform's corners in world space taken as screen pixels (overlay canvas).
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			List<GameObject> order = new List<GameObject>();
			foreach (GameObject root in EngineHost.GetRootObjects())
			{
				collect(root.transform, order);
			}
			for (int i = order.Count - 1; i >= 0; --i)
			{
				// GetComponents, not GetComponent: the latter adds a missing component on placeholder objects.
				foreach (Graphic graphic in order[i].GetComponents<Graphic>())
				{
					if (graphic.raycastTarget && graphic.enabled && graphic.ContainsScreenPoint(eventData.position) && !isBlocked(order[i].transform))
					{
						RaycastResult result = new RaycastResult();
						result.gameObject = order[i];
						result.depth = i;
						raycastResults.Add(result);
						break;
					}
				}
			}
		}

		/// <summary>Active objects in drawing order (parents before children, earlier siblings first).</summary>
		private static void collect(Transform t, List<GameObject> order)
		{
			if (!t.gameObject.activeSelf)
			{
				return;
			}
			order.Add(t.gameObject);
			for (int i = 0; i < t.childCount; ++i)
			{
				collect(t.GetChild(i), order);
			}
		}

		private static bool isBlocked(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (!group.enabled)
					{
						continue;
					}
					if (!group.blocksRaycasts)
					{
						return true;
					}
					if (group.ignoreParentGroups)
					{
						return false;
					}
				}
			}
			return false;
		}
	}
}
