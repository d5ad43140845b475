/*
 * Extension methods that each add a listener to the connection's interrupt-error event. When the
 * error's Result matches one of the listed codes, the listener calls Success on it.
 */
namespace Dalmeria.Arrow.Utility.Network
{
	// サーバーとの通信で使用するユーティリティを提供します。
	public static class HTTPUtility
	{
		public static void IgnoreErrorOfOldDataAndOldResource( this HTTPConnection http )
		{
			http.OnInterruptError.AddListener
			(
				( HTTPConnection x, HTTPConnection.InterruptErrorData error ) =>
				{
					// Codes not listed fall through without calling Success.
					switch ( error.Result )
					{
						case ( 2000000005 ) :
						case ( 2000000006 ) :
						{
							error.Success();
						} break;
					}
				}
			);
		}
		public static void IgnoreErrorOfChangeWorldId( this HTTPConnection http )
		{
			http.OnInterruptError.AddListener
			(
				( HTTPConnection x, HTTPConnection.InterruptErrorData error ) =>
				{
					switch ( error.Result )
					{
						case ( 2000000007 ) :
						{
							error.Success();
						} break;
					}
				}
			);
		}
	}
}
