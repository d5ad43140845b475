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

		/// <summary>
		/// Answer of the store in this stand-in: false (not paid). Only a test's own call sets it.
		/// </summary>
		static public bool AnswerPaid { get; set; }

		/// <summary>
		/// Asks the store to buy a product; the callback gets (paid, receipt json, signature).
		/// The store is not here: the answer is "not paid" unless a test set AnswerPaid.
		/// </summary>
		static public void RequestPurchase( string product_id, string transaction_id, System.Action<bool, string, string> callback )
		{
			if( !AnswerPaid )
			{
				callback( false, string.Empty, string.Empty );
				return;
			}
			string json = "{\"productId\":\"" + product_id + "\",\"developerPayload\":\"" + transaction_id + "\"}";
			if( s_purchase_log_callback != null )
			{
				s_purchase_log_callback.Log( json, string.Empty );
			}
			callback( true, json, string.Empty );
		}
	}
}
