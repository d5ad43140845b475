// Part of the engine stand-in (stubs/UnityEngine): screen, display and quality settings as fixed phone values.
namespace UnityEngine
{
	/// <summary>The screen: a landscape phone of 1136x640 pixels.</summary>
	public static class Screen
	{
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
		public static float dpi { get { return 326f; } }
	}

	/// <summary>A display; only the main one exists, the same size as Screen.</summary>
	public class Display
	{
		private static readonly Display s_main = new Display();

		public static Display main { get { return s_main; } }

		public int systemWidth { get { return Screen.width; } }
		public int systemHeight { get { return Screen.height; } }
		public int renderingWidth { get { return Screen.width; } }
		public int renderingHeight { get { return Screen.height; } }
	}

	/// <summary>Quality settings.</summary>
	public static class QualitySettings
	{
		private static int s_vsync_count = 2;

		/// <summary>2 (every second vblank, 30 fps) to match the stand-in's fixed 1/30 s frame.</summary>
		public static int vSyncCount { get { return s_vsync_count; } set { s_vsync_count = value; } }
	}
}
