// Part of the engine stand-in (stubs/UnityEngine): frame time, a fixed step of 1/30 s per frame.
namespace UnityEngine
{
	/// <summary>Time by frame count (EngineHost advances it), so runs are repeatable.</summary>
	public static class Time
	{
		internal const double c_step = 1.0 / 30.0;
		internal static int s_frameCount;

		public static float deltaTime
		{
			get { return (float)c_step; }
		}

		public static float time
		{
			get { return (float)(s_frameCount * c_step); }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)(s_frameCount * c_step); }
		}

		public static int frameCount
		{
			get { return s_frameCount; }
		}
	}
}
