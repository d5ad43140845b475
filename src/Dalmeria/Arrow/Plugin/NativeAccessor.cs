// Stand-in for the native plugin: the plugin is not here, so the envelope and file encryption pass data through
// unchanged (the game server stand-in mirrors that) and the UpdateOn* notices do nothing.
using System.IO;
using UnityEngine;

namespace Dalmeria.Arrow.Plugin
{
	/// <summary>
	/// Calls into the native plugin.
	/// </summary>
	public static class NativeAccessor
	{
		/// <summary>
		/// Request envelope to the server (passes through).
		/// </summary>
		public static string EncryptoToServer(string data)
		{
			return data;
		}

		/// <summary>
		/// Reply from the server (passes through).
		/// </summary>
		public static string DecryptoToServer(string data)
		{
			return data;
		}

		/// <summary>
		/// File contents before writing (passes through).
		/// </summary>
		public static byte[] EncryptoToFile(byte[] data)
		{
			return data;
		}

		/// <summary>
		/// File contents after reading (passes through).
		/// </summary>
		public static byte[] DecryptoToFile(byte[] data)
		{
			return data;
		}

		/// <summary>
		/// Reads a file under persistentDataPath and gives its text; empty when there is no such file.
		/// </summary>
		public static string DecryptoToFileWithLoad(string filename)
		{
			string path = Application.persistentDataPath + "/" + filename;
			if (!File.Exists(path))
			{
				return string.Empty;
			}
			return new System.Text.UTF8Encoding(false, false).GetString(DecryptoToFile(File.ReadAllBytes(path)));
		}

		/// <summary>
		/// Scene change notice to the plugin.
		/// </summary>
		public static void UpdateOnChangeScene()
		{
		}

		/// <summary>
		/// UI object notice to the plugin.
		/// </summary>
		public static void UpdateOnGetUIObject()
		{
		}

		/// <summary>
		/// Server request notice to the plugin.
		/// </summary>
		public static void UpdateOnHttpConnection()
		{
		}
	}
}
