// Part of the engine stand-in (stubs/UnityEngine): Debug log lines go to EngineHost.LogHandler.
namespace UnityEngine
{
	/// <summary>Log output; lines are passed to EngineHost.LogHandler (dropped when it is null).</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			write(message, "");
		}

		public static void LogWarning(object message)
		{
			write(message, "Warning: ");
		}

		public static void LogError(object message)
		{
			write(message, "Error: ");
		}

		private static void write(object message, string prefix)
		{
			System.Action<string> handler = EngineHost.LogHandler;
			if (handler != null)
			{
				handler(prefix + (message != null ? message.ToString() : "Null"));
			}
		}
	}
}
