// Plain stand-in: the platform's game service sign-in (native plugin) is not here; the player is
// never signed in.
using UnityEngine;

namespace Dalmeria.Arrow.Plugin
{
	/// <summary>
	/// Bridge to the platform's game service sign-in.
	/// </summary>
	public class PlatformSystemInternal
	{
		private static PlatformSystemInternal s_instance = null;

		public static PlatformSystemInternal GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new PlatformSystemInternal();
			}
			return s_instance;
		}

		/// <summary>
		/// Asks the platform to sign in; the service is not here, so the request ends at once
		/// unanswered.
		/// </summary>
		public void SignIn()
		{
			Debug.Log("PlatformSystemInternal: sign-in is not available");
		}

		public bool IsWaitSingIn()
		{
			return false;
		}

		public bool IsSignIn()
		{
			return false;
		}

		public string GetUserID()
		{
			return string.Empty;
		}
	}
}
