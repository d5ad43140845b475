// Part of the engine stand-in (stubs/UnityEngine): Application paths and requests, kept on EngineHost.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Application data paths, scene loads, URL opening and quitting.</summary>
	public static class Application
	{
		/// <summary>EngineHost.PersistentDataPath (made when missing, as on a device).</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = EngineHost.PersistentDataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>The StreamingAssets folder beside the program.</summary>
		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		/// <summary>Old name of SceneManager.LoadScene: the scene loads at the start of the next frame.</summary>
		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		/// <summary>Nothing is opened; the URL is added to EngineHost.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
		}

		/// <summary>Sets EngineHost.QuitRequested; the host decides what to do.</summary>
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}
	}
}
