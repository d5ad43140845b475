// Part of the engine stand-in (stubs/UnityEngine): UI graphics (Graphic, Text, Image, RawImage, Mask) holding their values as data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Base of the drawn UI parts: colour, material and the rectangle they cover. Nothing is drawn.</summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private Material m_Material;
		[SerializeField] private bool m_RaycastTarget = true;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		public bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>The nearest Canvas on this object or its parents.</summary>
		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Canvas[] found = t.GetComponents<Canvas>();
					if (found.Length > 0)
					{
						return found[0];
					}
				}
				return null;
			}
		}

		public Rect GetPixelAdjustedRect()
		{
			return rectTransform.rect;
		}

		public virtual void SetNativeSize()
		{
		}

		/// <summary>Whether a screen point lies in this graphic's rectangle (world corners taken as pixels).</summary>
		internal bool ContainsScreenPoint(Vector2 point)
		{
			RectTransform rt = rectTransform;
			if (rt == null)
			{
				return false;
			}
			Rect r = rt.rect;
			Vector3 a = rt.TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			Vector3 b = rt.TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			return point.x >= Mathf.Min(a.x, b.x) && point.x < Mathf.Max(a.x, b.x)
				&& point.y >= Mathf.Min(a.y, b.y) && point.y < Mathf.Max(a.y, b.y);
		}
	}

	public class Text : Graphic
	{
		[SerializeField] private string m_Text = "";

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Type m_Type = Type.Simple;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		/// <summary>Shown part of a Filled image, 0 to 1.</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>Sizes the rectangle to the sprite's pixel size.</summary>
		public override void SetNativeSize()
		{
			if (m_Sprite != null && rectTransform != null)
			{
				rectTransform.anchorMax = rectTransform.anchorMin;
				rectTransform.sizeDelta = m_Sprite.rect.size;
			}
		}
	}

	public class RawImage : Graphic
	{
		[SerializeField] private Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}
	}

	/// <summary>Clips children to this object's graphic; nothing is drawn, so it holds no values.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
	}
}
