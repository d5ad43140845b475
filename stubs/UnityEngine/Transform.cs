// Part of the engine stand-in (stubs/UnityEngine): Transform (hierarchy, position data) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation, scale and the parent/child hierarchy of a GameObject.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, position);
			return m_parent != null ? m_parent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = m_parent != null ? m_parent.InverseTransformPoint(position) : position;
			v = Quaternion.Inverse(m_localRotation) * (v - m_localPosition);
			return new Vector3(divide(v.x, m_localScale.x), divide(v.y, m_localScale.y), divide(v.z, m_localScale.z));
		}

		private static float divide(float value, float scale)
		{
			return scale != 0f ? value / scale : 0f;
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(direction);
			}
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_parent)
			{
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(divide(worldScale.x, parentScale.x), divide(worldScale.y, parentScale.y), divide(worldScale.z, parentScale.z));
			}
			if (wasActive != m_gameObject.activeInHierarchy)
			{
				EngineHost.OnActiveChanged(m_gameObject, !wasActive);
			}
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, while
			// Unity throws a UnityException.
			return m_children[index];
		}

		/// <summary>Old name (Unity 4) of childCount.</summary>
		public int GetChildCount()
		{
			return m_children.Count;
		}

		public int GetSiblingIndex()
		{
			return m_parent != null ? m_parent.m_children.IndexOf(this) : 0;
		}

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place in this stub, while Unity reorders it among the
			// scene's root objects.
			if (m_parent == null)
			{
				return;
			}
			List<Transform> siblings = m_parent.m_children;
			siblings.Remove(this);
			if (index < 0)
			{
				index = 0;
			}
			siblings.Insert(index > siblings.Count ? siblings.Count : index, this);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		/// <summary>Child by name or path ("a/b"); on a placeholder object a missing child is made.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				// On a placeholder object a missing child is made here, while Unity's Find gives
				// null for any missing child.
				if (next == null && current.m_gameObject.m_placeholder)
				{
					next = EngineHost.CreatePlaceholderChild(current.m_gameObject, part).transform;
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		/// <summary>Old name (Unity 4) of Find.</summary>
		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_children).GetEnumerator();
		}
	}

	/// <summary>Transform of a UI element: anchors, pivot and size as plain data.</summary>
	public sealed class RectTransform : Transform
	{
		internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin
		{
			get { return m_anchorMin; }
			set { m_anchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_anchorMax; }
			set { m_anchorMax = value; }
		}

		public Vector2 pivot
		{
			get { return m_pivot; }
			set { m_pivot = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_sizeDelta; }
			set { m_sizeDelta = value; }
		}

		/// <summary>Kept as the x/y of localPosition.</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_localPosition.x, m_localPosition.y); }
			set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				m_sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - m_pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				m_sizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, m_pivot);
			}
		}

		/// <summary>Size from sizeDelta plus the anchored share of the parent's size.</summary>
		public Rect rect
		{
			get
			{
				RectTransform parentRect = m_parent as RectTransform;
				Vector2 parentSize = parentRect != null ? parentRect.rect.size : Vector2.zero;
				Vector2 size = m_sizeDelta + Vector2.Scale(m_anchorMax - m_anchorMin, parentSize);
				return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
			}
		}

		internal void CopyRectFrom(RectTransform other)
		{
			m_anchorMin = other.m_anchorMin;
			m_anchorMax = other.m_anchorMax;
			m_pivot = other.m_pivot;
			m_sizeDelta = other.m_sizeDelta;
		}
	}
}
