// Plain stand-in: the Partytrack install-tracking SDK is not here; events are logged, nothing is sent.
using UnityEngine;

namespace Dalmeria.Arrow.Sdk
{
	/// <summary>
	/// Install and event tracking started by PartytrackController.
	/// </summary>
	public static class Partytrack
	{
		static public void start( int app_id, string app_key )
		{
			Debug.Log( "Partytrack start: " + app_id );
		}

		static public void sendEvent( int event_id )
		{
			Debug.Log( "Partytrack event: " + event_id );
		}

		static public void sendPayment( string item_name, int item_num, string item_currency, double item_price )
		{
			Debug.Log( "Partytrack payment: " + item_name + " x" + item_num + " " + item_price + " " + item_currency );
		}
	}
}
