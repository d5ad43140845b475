// Plain stand-in: the Facebook SDK is not here; it initializes at once and the player is never signed in.
namespace Dalmeria.Arrow.Sdk
{
	/// <summary>
	/// Facebook sign-in for the account take-over.
	/// </summary>
	public static class FacebookController
	{
		static private bool s_is_initialized = false;

		static public void Initialize()
		{
			s_is_initialized = true;
		}

		static public bool IsInitialized()
		{
			return s_is_initialized;
		}

		/// <summary>
		/// Sign-in is not available: nothing starts, and the player stays signed out.
		/// </summary>
		static public void Login()
		{
		}

		static public bool IsWorkLogin()
		{
			return false;
		}

		static public bool IsLoggedIn()
		{
			return false;
		}

		static public string GetUserID()
		{
			return string.Empty;
		}
	}
}
