// Part of the engine stand-in (stubs/UnityEngine): physics as plain data (no collisions are computed) and RectTransformUtility.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>No shape is known: a box of size zero at the object's position.</summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public static class Physics
	{
		/// <summary>There are no physics shapes here, so a ray hits nothing.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return false;
		}
	}

	public static class RectTransformUtility
	{
		/// <summary>World point to screen pixels: through the camera, or as is with none (overlay canvas).</summary>
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
			{
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			Vector3 viewport = cam.WorldToViewportPoint(worldPoint);
			return new Vector2(viewport.x * Screen.width, viewport.y * Screen.height);
		}
	}
}
