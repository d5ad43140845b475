// Plain stand-in: the store's billing plugin is not here; nothing is ever bought (not paid).
using UnityEngine;

namespace Dalmeria.Arrow.Plugin
{
	/// <summary>
	/// Resident billing bridge; a purchase's receipt would be handed to the log callback.
	/// </summary>
	public class InAppPurchaseInternal : MonoBehaviour
	{
		/// <summary>
		/// Receives the receipt of a purchase (base64 on iOS, json and signature on Android).
		/// </summary>
		public interface IPurchaseLogCallback
		{
			void Log( string base64_log );
			void Log( string json, string signature );
		}

		static private IPurchaseLogCallback s_purchase_log_callback = null;

		static public void SetPurcaseLogCallback( IPurchaseLogCallback callback )
		{
			s_purchase_log_callback = callback;
		}
	}
}
