// Part of the engine stand-in (stubs/UnityEngine): scene loading through the host's scene table.
namespace UnityEngine.SceneManagement
{
	/// <summary>A loaded scene: its name only.</summary>
	public struct Scene
	{
		private string m_name;

		internal Scene(string name)
		{
			m_name = name;
		}

		/// <summary>The scene's name; empty before any scene is loaded.</summary>
		public string name
		{
			get { return m_name ?? string.Empty; }
		}
	}

	/// <summary>Scene loading: the load happens at the start of the next frame (EngineHost.RunFrame).</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineHost.RequestSceneLoad(sceneName);
		}

		/// <summary>The last scene loaded.</summary>
		public static Scene GetActiveScene()
		{
			return new Scene(EngineHost.ActiveScene);
		}
	}
}
