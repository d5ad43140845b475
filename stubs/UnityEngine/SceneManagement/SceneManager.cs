// Part of the engine stand-in (stubs/UnityEngine): scene loading through the host's scene table.
namespace UnityEngine.SceneManagement
{
	/// <summary>Scene loading: the load happens at the start of the next frame (EngineHost.RunFrame).</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineHost.RequestSceneLoad(sceneName);
		}
	}
}
