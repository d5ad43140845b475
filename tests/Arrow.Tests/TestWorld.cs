using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using GameServer;
using UnityEngine;

namespace Arrow.Tests
{
	/// <summary>
	/// The start and end of a test's world, shared by the test classes: a reset engine on a new device
	/// folder, the game server stand-in on a data folder, and a scene's residents.
	/// </summary>
	internal static class TestWorld
	{
		/// <summary>
		/// Resets the engine on a new, empty device folder, with the program's scenes and prefab fill-ins; the save
		/// data is read again from it, in Japanese.
		/// </summary>
		public static void NewDevice(string name)
		{
			EngineHost.Reset();
			Arrow.Host.Scenes.Register();
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "arrow-" + name + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			ForgetSaveData();
			LocalizeInfo.SetLanguage(LocalizeInfo.Language.JP);
			// a replay (or a kind of battle) asked for by a menu whose battle scene never came
			typeof(Dalmeria.Arrow.Battle.BattleSystemManager).GetField("s_replay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			Dalmeria.Arrow.Battle.BattleSystemManager.SetSystemType(Dalmeria.Arrow.Battle.BattleSystemManager.SystemType.NORMAL);
		}

		/// <summary>Drops the save data and receipt log read so far: the next use reads the device folder again.</summary>
		public static void ForgetSaveData()
		{
			typeof(SaveData).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(Dalmeria.Arrow.Sdk.PurchaseLogManager).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		/// <summary>Starts the server stand-in on a data folder; the program's requests go to it, its log lines to log.</summary>
		public static void StartServer(GameServerStandIn server, string data, List<string> log)
		{
			server.Log = x => { lock (log) { log.Add(x); } };
			server.Start(data);
			EngineHost.ServerUrl = server.Url;
		}

		/// <summary>Stops the server and takes the test's handlers and save data off the engine.</summary>
		public static void Stop(GameServerStandIn server)
		{
			server.Stop();
			EngineHost.ServerUrl = null;
			EngineHost.LogHandler = null;
			ForgetSaveData();
		}

		/// <summary>A scene's CheckResident makes the resident managers.</summary>
		public static void Boot()
		{
			new GameObject("Scene").AddComponent<CheckResident>();
			EngineHost.RunFrame();
		}
	}
}
