// Plain stand-in: the device's local/remote notification service is not here; registrations are kept, nothing is shown.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Sdk
{
	/// <summary>
	/// Resident notification registrar: dig mission ends as local notifications, and the player's
	/// notification settings for the remote (push) ones.
	/// </summary>
	public class NotificationManager : MonoBehaviour
	{
		static private List<KeyValuePair<DateTime, string>> s_dig_list = new List<KeyValuePair<DateTime, string>>();
		static private BitArray s_remote_setting = null;

		/// <summary>
		/// Registers a local notification at time for the dig defense id.
		/// </summary>
		static public void AddRegistInfoDig( DateTime time, string id )
		{
			s_dig_list.Add( new KeyValuePair<DateTime, string>( time, id ) );
		}

		/// <summary>
		/// Registers the saved notification settings for remote notifications.
		/// </summary>
		static public void UpdateRegistRemote()
		{
			s_remote_setting = new BitArray( SaveData.GetInstance().Notification );
		}
	}
}
